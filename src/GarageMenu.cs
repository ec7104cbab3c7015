/*
 * Shows one car model from shopObjects at a time and switches between the buy and upgrade buttons
 * to match the car's bought flag in PlayerData. OnEnable caches the button objects and the price
 * label, then opens on the saved car. Every later move, including a refresh with step 0, hides all
 * models, wraps the index, shows one model, reads its data and updates the buttons, in that order.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageMenu : MonoBehaviour
{
	public CarManager[] shopObjects;
	public int curItem = 0;
	public Text engineText;
	public Text breakText;
	public Text tireText;
	public Text bodyText;
    public Text suspensionText;
    public Text turbineText;
	public Slider engineSlider;
	public Slider breakSlider;
	public Slider tireSlider;
	public Slider bodySlider;
    public Slider suspensionSlider;
	public Slider turbineSlider;
	public Button rightButton;
	public Button leftButton;
    public Text goldText;

    public Button startButton;

  
	public Button UpgradeButton;
	public Button buyButton;
    private GameObject upgradeButtonGO;
    private GameObject buyButtonGO;

	private bool isBought;
	private Text costText;

	private void OnEnable ()
	{
		upgradeButtonGO = UpgradeButton.gameObject;
		buyButtonGO = buyButton.gameObject;

		// The price label is the first Text found under the buy button.
		costText = buyButton.GetComponentInChildren<Text> ();

		// The caches above must be filled first because UpdateText uses them.
		curItem = GetIndexOfLastCar ();

		OnArrowButtonDown (0);
	}

	int GetIndexOfLastCar ()
	{
		// Returns the index of the first model whose type matches the saved selection, or 0 when
		// none does.
		foreach (var shopObject in shopObjects) {
			if (shopObject.myType == PlayerData.Instance.CurrentSelectedCarType)
				return System.Array.IndexOf (shopObjects, shopObject);
		}
		return 0;
	}

    #region Text And Nav
    public void UpdateText()
	{
		if (!isBought) {
			buyButtonGO.SetActive (true);
			upgradeButtonGO.SetActive (false);
		} else {
			buyButtonGO.SetActive (false);
			upgradeButtonGO.SetActive (true);
		}
	}

	public void MoveToLeft ()
	{
        if (gameObject.activeSelf)
        {
            OnArrowButtonDown(1);
        }
	}

	public void MoveToRight ()
	{
        if (gameObject.activeSelf)
        {
            OnArrowButtonDown(-1);
        }
       
	}

	public void OnArrowButtonDown (int dir)
	{
		DeactiveShopObjects ();
		curItem += dir;
		// The C# remainder keeps the sign, so stepping back from 0 gives -1 and the branch below
		// wraps it. With 5 models, -1 becomes 4 and 5 becomes 0.
		curItem %= shopObjects.Length;
		if (curItem < 0) {
			curItem = shopObjects.Length - 1;
		}
		shopObjects [curItem].gameObject.SetActive (true);
		// This fills isBought, which UpdateText reads next, so these two calls cannot swap.
		GetCurrentItemInfo ();
		UpdateText ();
	}

	void DeactiveShopObjects ()
	{
		for (int i = 0; i < shopObjects.Length; i++) {
			shopObjects [i].gameObject.SetActive (false);
		}
	}

  
    void GetCurrentItemInfo()
	{
		CarData car = PlayerData.Instance.Cars [shopObjects [curItem].myType];
		isBought = car.bouth;
		costText.text = car.price.ToString ();
	}
    #endregion

    #region Button
    public void OnBuyButtonClick()
	{
		MenuController.Instance.BuyCar (shopObjects [curItem].myType);
		// Step 0 rereads the same car, so the buttons follow its bought flag after BuyCar.
		OnArrowButtonDown (0);
	}
    #endregion
}
