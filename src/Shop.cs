/*
 * Shop popup that previews cars one at a time and drives the buy/choose button and the upgrade
 * rows. Init gathers the CarManager on each child of CarsParent, in order, and hides them; until
 * it runs, ShowCar skips refreshing the UI. Showing a car also makes it PlayerData's
 * CurrentSelectedCarType, so upgrades apply to the previewed car. Close resets that selection to
 * the car at index choosenCar. ShowShop and ShowUpgarades swap between the garage and upgrade UI
 * sets and tell the top menu its state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

public class Shop : MonoBehaviour
{
    public static int choosenCar = 0;

    public CarManager[] Cars;
    public Transform CarsParent;
    public int currentCar = 0;

    public UpgradeParameter[] Upgrades;

    public bool init;

    public Button GoButton;

    public Button ChooseButton;

    public List<GameObject> GarageUIObjects;
    public List<GameObject> UpgradeUIObjects;

    public void Init()
    {
        Cars = new CarManager[CarsParent.childCount];
        for (int i = 0; i < Cars.Length; i++)
        {
            Cars[i] = CarsParent.GetChild(i).GetComponent<CarManager>();
        }
        Cars.ToList().ForEach(car => car.gameObject.SetActive(false));
        init = true;
    }

    public void Swipe(int dir = 1)
    {
        // 方向指向下一个赛车，0代表位移是0
        HideCar(currentCar);
        // With 4 cars, stepping back from 0 gives -1, which the branch below turns into 3;
        // stepping forward from 3 gives 0.
        currentCar += dir;
        currentCar = currentCar % Cars.Length;
        if (currentCar < 0)
        {
            currentCar = Cars.Length - 1;
        }
        ShowCar(currentCar);

        // 如果车辆已购买，启用按钮
        var availableToUpgrade = PlayerData.Instance.Cars.FirstOrDefault(car => car.Key == PlayerData.Instance.CurrentSelectedCarType).Value.bouth;
        MenuController.Instance.topMenu.UpgradeButton.GetComponent<Button>().interactable = availableToUpgrade;

    }

    void HideCar(int index)
    {
        Cars[index].gameObject.SetActive(false);
    }

    void ShowCar(int index)
    {
        Cars[index].gameObject.SetActive(true);
        PlayerData.Instance.CurrentSelectedCarType = Cars[currentCar].myType;
        if (init)
        {
            UpdateValues();
            UpdateGoButton();
        }
    }

    public void UpdateGoButton()
    {
        // Button layout: child 0 is the price plate, its first child is an icon and the Text under
        // it is the price. Child 1 is shown only for bought cars.
        var currentCarData = PlayerData.Instance.Cars.FirstOrDefault(car => car.Key == PlayerData.Instance.CurrentSelectedCarType);
        var chooseAction = new UnityAction(MenuController.Instance.OnChooseButtonClick);
        var buyAction = new UnityAction(MenuController.Instance.OnBuyButtonClick);

        var price = ChooseButton.transform.GetChild(0).GetComponent<Image>();
        var icon = ChooseButton.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        var value = ChooseButton.transform.GetChild(0).GetComponentInChildren<Text>();
        var canBeBought = PlayerData.HaveGold(currentCarData.Value.price);
        var colorActive = ChooseButton.colors.normalColor;
        var colorInactive = ChooseButton.colors.disabledColor;

        ChooseButton.onClick.RemoveAllListeners();
        // Bought cars get the choose action and the rest get the buy action. Old listeners are
        // cleared first, so a click never runs both.
        ChooseButton.onClick.AddListener(currentCarData.Value.bouth ? chooseAction : buyAction);
        ChooseButton.targetGraphic.enabled = currentCarData.Value.bouth;
        ChooseButton.transform.GetChild(1).gameObject.SetActive(currentCarData.Value.bouth);
        // A bought car can be chosen only when its index differs from choosenCar. A car not yet
        // bought is clickable only when gold covers its price.
        ChooseButton.interactable = currentCarData.Value.bouth ? currentCarData.Value.bouth && currentCar != choosenCar : canBeBought;
        price.gameObject.SetActive(!currentCarData.Value.bouth);
        // The price parts use the button's normal colour when the car is affordable and its
        // disabled colour otherwise.
        icon.color = canBeBought ? colorActive : colorInactive;
        price.color = canBeBought ? colorActive : colorInactive;
        value.color = canBeBought ? colorActive : colorInactive;

        value.text = currentCarData.Value.price.ToString();

    }

    public void UpdateValues()
    {
        foreach (var item in Upgrades)
        {
            item.UpdateValues();
        }
    }

    public void Show()
    {
        // Before Init, only the popup itself is shown.
        if (init)
        {
            UpdateValues();
            ShowCar(currentCar);
            ShowShop();

        }
        GetComponent<Popup>().Show();
    }

    public void Close()
    {
        GetComponent<Popup>().Close();
        // Previews do not persist: the selection returns to the chosen car and all models are
        // hidden.
        PlayerData.Instance.CurrentSelectedCarType = Cars[choosenCar].myType;
        Cars.ToList().ForEach(car => car.gameObject.SetActive(false));
    }
    #region UIState

    public void ShowShop()
    {
        GarageUIObjects.ForEach(ui => ui.SetActive(true));
        UpgradeUIObjects.ForEach(ui => ui.SetActive(false));
        MenuController.Instance.topMenu.SetState(MenuState.Shop);
    }

    public void ShowUpgarades()
    {
        GarageUIObjects.ForEach(ui => ui.SetActive(false));
        UpgradeUIObjects.ForEach(ui => ui.SetActive(true));
        MenuController.Instance.topMenu.SetState(MenuState.Upgrade);
        UpdateValues();
    }

    #endregion
}
