using System;
using UnityEngine;

/// <summary>
/// The Menu scene's start: sets the menus going and shows the mode screen. The garage's choose and
/// buy buttons act on the car being browsed.
/// </summary>
public class MenuController : MonoBehaviour
{
    public static MenuController Instance;

    public TopMenu topMenu;
    public LevelsPopup levelsMenu;
    public ChooseGameMode chooseGameModeMenu;
    public Shop shopMenu;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        shopMenu.Init();
        Shop.choosenCar = shopMenu.currentCar = Array.FindIndex(shopMenu.Cars, car => car.myType == PlayerData.Instance.CurrentSelectedCarType);
        levelsMenu.Init();
        chooseGameModeMenu.Show();
    }

    /// <summary>
    /// The mode buttons pass their GameMode as an int.
    /// </summary>
    public void OnGameModeButtonClick(int mode)
    {
        PlayerData.Instance.CurrentGameMode = (GameMode)mode;
        chooseGameModeMenu.Close();
        levelsMenu.OpenLevels();
        levelsMenu.Show();
        topMenu.SetState(MenuState.Levels);
    }

    public void OnChooseButtonClick()
    {
        Shop.choosenCar = shopMenu.currentCar;
        PlayerData.Instance.ChooseCar(shopMenu.Cars[shopMenu.currentCar].myType);
        shopMenu.UpdateGoButton();
    }

    public void OnBuyButtonClick()
    {
        BuyCar(shopMenu.Cars[shopMenu.currentCar].myType);
        shopMenu.Swipe(0);
    }

    /// <summary>
    /// The one purchase, for the Shop and the GarageMenu.
    /// </summary>
    public void BuyCar(CarType type)
    {
        CarData car = PlayerData.Instance.Cars[type];
        if (PlayerData.HaveGold(car.price))
        {
            // AddGold saves the purchase with the gold.
            car.bouth = true;
            PlayerData.AddGold(-car.price);
        }
    }
}
