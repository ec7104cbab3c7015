/*
 * Passes Show and Close on to the Popup component on the same GameObject.
 */
using UnityEngine;
using DG.Tweening;

public class ChooseGameMode : MonoBehaviour
{

	
	
	public void Show()
    {
        GetComponent<Popup>().Show();
    }

    public void Close()
    {
        GetComponent<Popup>().Close();
    }
}
