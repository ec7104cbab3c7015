/*
 * Top bar over the menus, with a button set that depends on MenuState. SetState stores the state,
 * shows the bar and toggles the buttons. In the Upgrade state, a coroutine checks
 * GMHZ_Show.IncentivizedAvailable each second to show or hide EarnButton. The home button closes
 * the open menu and returns to the game-mode menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopMenu : MonoBehaviour
{
	public GameObject UpgradeButton;
	public GameObject ShopButton;
	public GameObject SpinButton;
	public GameObject EarnButton;

	public MenuState currentState;

	public void Show ()
	{
		GetComponent<Popup> ().Show ();
	}

	public void Close ()
	{
		GetComponent<Popup> ().Close ();
	}

	public void SetState (MenuState state)
	{
		currentState = state;
		Show ();
		switch (state) {
		case MenuState.Levels:
			// Stops the checking so it cannot show EarnButton again after it was hidden here.
			StopAllCoroutines ();
			UpgradeButton.SetActive (false);
			ShopButton.SetActive (false);
			SpinButton.SetActive (false);
			EarnButton.SetActive (false);
			break;
		case MenuState.Shop:
			StopAllCoroutines ();
			UpgradeButton.SetActive (true);
			ShopButton.SetActive (false);
			SpinButton.SetActive (true);
			EarnButton.SetActive (true);
			break;
		case MenuState.Upgrade:
			StartCoroutine (CheckIncentivized ());
			UpgradeButton.SetActive (false);
			ShopButton.SetActive (true);
			SpinButton.SetActive (true);
			EarnButton.SetActive (true);
			break;
		default:
			break;
		}
		
	}

	IEnumerator CheckIncentivized ()
	{
		WaitForSeconds time = new WaitForSeconds (1f);
		// Loops while this component is enabled, checking once per second with one reused
		// WaitForSeconds.
		while (enabled) {
			EarnButton.SetActive(GMHZ_Show.IncentivizedAvailable);
			yield return time;
		}
	}

	public void OnHomeButtonClick ()
	{
		// Each known state closes its menu, shows the game-mode menu and hides the bar. Shop and
		// Upgrade both close shopMenu.
		switch (currentState) {
		case MenuState.Levels:
			StopAllCoroutines ();
			MenuController.Instance.levelsMenu.Close ();
			MenuController.Instance.chooseGameModeMenu.Show ();
			Close ();
			break;
		case MenuState.Upgrade:
			StopAllCoroutines ();
			MenuController.Instance.shopMenu.Close ();
			MenuController.Instance.chooseGameModeMenu.Show ();
			Close ();
			break;
		case MenuState.Shop:
			StopAllCoroutines ();
			MenuController.Instance.shopMenu.Close ();
			MenuController.Instance.chooseGameModeMenu.Show ();
			Close ();
			break;
		default:
			break;
		}

	}

	void ShowLevels ()
	{
		SetState (MenuState.Levels);
		MenuController.Instance.shopMenu.Close ();
		MenuController.Instance.levelsMenu.Show ();
	}

}
