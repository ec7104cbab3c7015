/*
 * Drives the Menu scene through the Play helpers. The tests open the scene, click buttons by
 * hierarchy path or by reference, and check what is shown, the texts and PlayerData. Several tests
 * set PlayerData before Play.Open so that the menu is built from those values. Each test then
 * follows one flow: the mode screen, the paged level list, quitting, the garage and upgrades, the
 * top bar, GarageMenu, or the state switcher and tutorial.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : TestGame
{
    static LevelsPopup Levels { get { return MenuController.Instance.levelsMenu; } }

    [Fact]
    public void MenuStartsOnTheModeScreenAndShowsTheGold()
    {
        PlayerData.AddGold(250);
        Play.Open("Menu");
        Assert.True(Play.Shown("Canvas/ChooseGameMode"));
        Assert.False(Play.Shown("Canvas/LevelsPopup"));
        Assert.False(Play.Shown("Canvas/TopMenu"));
        // Adding 250 shows exactly 250, so a fresh test is expected to start at zero gold; the
        // next lines expect the text to follow a later AddGold with no click.
        Assert.Equal("250", Play.Text("Canvas/GoldText"));
        PlayerData.AddGold(50);
        Assert.Equal("300", Play.Text("Canvas/GoldText"));
    }

    [Fact]
    public void ChoosingAModeOpensItsLevelList()
    {
        PlayerData.Instance.highestLevel = 4;
        Play.Open("Menu");
        Play.Click("Canvas/ChooseGameMode/SingleRideButton");
        Assert.Equal(GameMode.SingleRide, PlayerData.Instance.CurrentGameMode);
        Assert.True(Play.Shown("Canvas/LevelsPopup"));
        Assert.False(Play.Shown("Canvas/ChooseGameMode"));
        Assert.Equal(MenuState.Levels, MenuController.Instance.topMenu.currentState);
        Assert.True(Play.Shown("Canvas/TopMenu"));
        // Single ride hides the shop button and, even though highestLevel is 4, is expected to
        // leave only one level button interactable.
        Assert.False(Play.Shown("Canvas/TopMenu/ShopButton"));
        Assert.Single(Levels.lvl_buttons, b => b.btn.interactable);
    }

    [Fact]
    public void LevelListPagesOpensLevelsAndPlaysOne()
    {
        PlayerData.Instance.highestLevel = 3;
        Play.Open("Menu");
        Play.Click("Canvas/ChooseGameMode/CareerButton");
        // 39 buttons sit in pages of 15, 15 and 9 and are numbered from 1, so index 38 reads 39.
        Assert.Equal(new[] { 15, 15, 9 }, Levels.Blocks.Select(b => b.transform.childCount));
        Assert.Equal("1", Levels.lvl_buttons[0].txt.text);
        Assert.Equal("39", Levels.lvl_buttons[38].txt.text);
        // With highestLevel 3, levels 1 to 3 are open, and the fourth is locked and shows the
        // sprite named closed.
        Assert.Equal(new[] { true, true, true, false }, Levels.lvl_buttons.Take(4).Select(b => b.btn.interactable));
        Assert.Equal("closed", Levels.lvl_buttons[3].img.sprite.name);
        // Clicks on the locked level and on Prew from the first page are expected to report false;
        // two Forw clicks reach the last page, where Forw turns off.
        Assert.False(Play.Click(Levels.lvl_buttons[3].btn));
        Assert.False(Play.Click(Levels.Prew));
        Assert.True(Play.Click(Levels.Forw));
        Assert.True(Play.Click(Levels.Forw));
        Assert.False(Levels.Forw.interactable);
        Assert.Equal(new[] { false, false, true }, Levels.Blocks.Select(b => b.activeSelf));
        Play.Click(Levels.Prew);
        Play.Click(Levels.Prew);
        Assert.Equal(0, Levels.currentBlock);

        // openAllLevels is private, so reflection sets it, and OpenLevels is then called again.
        typeof(LevelsPopup).GetField("openAllLevels", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Levels, true);
        Levels.OpenLevels();
        Assert.All(Levels.lvl_buttons, b => Assert.True(b.btn.interactable));

        // Index 2 is level 3, so the click should load Game with missionLevel 3 and the mission of
        // races[2].
        Play.Click(Levels.lvl_buttons[2].btn);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(3, PlayerData.Instance.missionLevel);
        Assert.Equal(Game.raceController.races[2].trackId, Game.missionManager.currentMission);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        bool quit = false;
        // Application.quitting is static, so the handler is removed before the assert to keep it
        // out of later tests.
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Play.Open("Menu");
        Play.Click("Canvas/ChooseGameMode/CareerButton");
        Play.Click("Canvas/LevelsPopup/QuitButton");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void GarageBrowsesBuysAndChoosesCars()
    {
        PlayerData.AddGold(1000);
        Play.Open("Menu");
        Play.Click("Canvas/ChooseGameMode/GarageButton");
        Shop shop = MenuController.Instance.shopMenu;
        Assert.Equal(MenuState.Shop, MenuController.Instance.topMenu.currentState);
        Assert.False(shop.ChooseButton.interactable);
        // LeftArrow from car 0 wraps to 10, the last car, which costs 14000 and is beyond 1000
        // gold.
        Play.Click("Canvas/Shop/GarageUI/LeftArrow");
        Assert.Equal(10, shop.currentCar);
        Assert.True(shop.Cars[10].gameObject.activeSelf);
        Assert.False(shop.Cars[0].gameObject.activeSelf);
        Assert.Equal("14000", Play.Text("Canvas/Shop/GarageUI/ChooseButton/Price/Value"));
        Assert.False(shop.ChooseButton.interactable);
        // Two RightArrow clicks go 10, 0, 1, so the arrows wrap in both directions.
        Play.Click("Canvas/Shop/GarageUI/RightArrow");
        Play.Click("Canvas/Shop/GarageUI/RightArrow");
        Assert.Equal(1, shop.currentCar);
        // ChooseButton buys the car on the first click, leaving 1000 less 800, that is 200. It
        // chooses the car on the second click and then turns off for the chosen car.
        Assert.True(Play.Click(shop.ChooseButton));
        Assert.Equal(200, PlayerData.Gold);
        Assert.True(PlayerData.Instance.Cars[CarType.Car2].bouth);
        Assert.True(Play.Click(shop.ChooseButton));
        Assert.Equal(1, Shop.choosenCar);
        Assert.False(shop.ChooseButton.interactable);
        // Browsing sets CurrentSelectedCarType at once; HomeButton is expected to restore the
        // chosen Car2.
        Play.Click("Canvas/Shop/GarageUI/RightArrow");
        Assert.Equal(CarType.Car3, PlayerData.Instance.CurrentSelectedCarType);
        Play.Click("Canvas/TopMenu/HomeButton");
        Assert.Equal(CarType.Car2, PlayerData.Instance.CurrentSelectedCarType);
        Assert.True(Play.Shown("Canvas/ChooseGameMode"));
        Assert.False(Play.Shown("Canvas/Shop"));
    }

    [Fact]
    public void UpgradesRaiseTheCarTakeTheGoldAndStopAtTen()
    {
        PlayerData.AddGold(100);
        Play.Open("Menu");
        Play.Click("Canvas/ChooseGameMode/GarageButton");
        Play.Click("Canvas/TopMenu/UpgradeButton");
        UpgradeParameter engine = MenuController.Instance.shopMenu.Upgrades[0];
        // Level 1 costs 40 and shows 1550. One upgrade leaves 60 of the 100 gold, reaches level 2,
        // and moves the price to 50 and the value to 1600.
        Assert.Equal("40", engine.Price.text);
        Assert.Equal("1550", engine.value.text);
        Assert.True(Play.Click(engine.UpgradeButton));
        Assert.Equal(60, PlayerData.Gold);
        Assert.Equal(2, PlayerData.GetCurrentUpgradeLevel(Upgrade.Engine));
        Assert.Equal("50", engine.Price.text);
        Assert.Equal("1600", engine.value.text);
        Assert.True(Play.Click(engine.UpgradeButton));
        Assert.Equal(10, PlayerData.Gold);
        // 60 less 50 leaves 10, which is expected to be too little for the next level.
        Assert.False(engine.UpgradeButton.interactable);

        PlayerData.AddGold(10000);
        // The tabs are opened again after the gold is added. The loop then clicks until a click
        // reports false, which is expected at level 10 with the button hidden.
        Play.Click("Canvas/TopMenu/ShopButton");
        Play.Click("Canvas/TopMenu/UpgradeButton");
        while (Play.Click(engine.UpgradeButton)) { }
        Assert.Equal(10, PlayerData.GetCurrentUpgradeLevel(Upgrade.Engine));
        Assert.False(engine.UpgradeButton.gameObject.activeSelf);

        UpgradePanel panel = Play.Find("Canvas/Shop/UpgradeUI/UpgradePanel").GetComponent<UpgradePanel>();
        // SetStage(3) followed by AddStage should give stage 4, both in the text and in four pips
        // whose first child is active.
        panel.SetStage(3);
        panel.AddStage();
        Assert.Equal("Stage 4/10", panel.stageText.text);
        Assert.Equal(4, panel.offStages.Count(pip => pip.transform.GetChild(0).gameObject.activeSelf));
    }

    [Fact]
    public void TopBarFollowsTheScreenAndGoesHome()
    {
        Play.Open("Menu");
        TopMenu top = MenuController.Instance.topMenu;
        Play.Click("Canvas/ChooseGameMode/RacingButton");
        Play.Click("Canvas/TopMenu/HomeButton");
        Assert.True(Play.Shown("Canvas/ChooseGameMode"));
        Assert.False(Play.Shown("Canvas/LevelsPopup"));
        Assert.False(Play.Shown("Canvas/TopMenu"));

        Play.Click("Canvas/ChooseGameMode/GarageButton");
        // The flags are in the order Upgrade, Shop, Spin, Earn. The garage hides the shop button,
        // and the upgrade tab hides the upgrade and earn buttons.
        Assert.Equal(new[] { true, false, true, true }, new[] { top.UpgradeButton, top.ShopButton, top.SpinButton, top.EarnButton }.Select(b => b.activeSelf));
        Play.Click("Canvas/TopMenu/UpgradeButton");
        // Each check waits 1.1 seconds of frames; EarnButton is expected to show only once
        // IncentivizedAvailable is set and that time has passed.
        Play.Frames(1.1f);
        Assert.Equal(new[] { false, true, true, false }, new[] { top.UpgradeButton, top.ShopButton, top.SpinButton, top.EarnButton }.Select(b => b.activeSelf));
        GMHZ_Show.IncentivizedAvailable = true;
        Play.Frames(1.1f);
        Assert.True(top.EarnButton.activeSelf);
        Play.Click("Canvas/TopMenu/HomeButton");
        Assert.True(Play.Shown("Canvas/ChooseGameMode"));
        Assert.False(Play.Shown("Canvas/Shop"));
    }

    [Fact]
    public void GarageMenuBrowsesAndBuys()
    {
        PlayerData.AddGold(900);
        Play.Open("Menu");
        // The test turns GarageMenu on itself; at first it should show the upgrade button and no
        // buy button.
        Play.Find("Canvas/GarageMenu").SetActive(true);
        GarageMenu garage = Play.Find("Canvas/GarageMenu").GetComponent<GarageMenu>();
        Assert.True(garage.UpgradeButton.gameObject.activeSelf);
        Assert.False(garage.buyButton.gameObject.activeSelf);
        // rightButton goes from the first item to 10, the 14000 car, and two leftButton clicks
        // then go through 0 to 1, which costs 800 of the 900 gold.
        Play.Click(garage.rightButton);
        Assert.Equal(10, garage.curItem);
        Assert.True(garage.buyButton.gameObject.activeSelf);
        Assert.Equal("14000", Play.Text("Canvas/GarageMenu/BuyButton/Cost"));
        Play.Click(garage.leftButton);
        Play.Click(garage.leftButton);
        Assert.True(garage.shopObjects[1].gameObject.activeSelf);
        Play.Click(garage.buyButton);
        Assert.True(PlayerData.Instance.Cars[CarType.Car2].bouth);
        Assert.Equal(100, PlayerData.Gold);
        Assert.True(garage.UpgradeButton.gameObject.activeSelf);
    }

    [Fact]
    public void StateSwitcherAndTutorial()
    {
        Play.Open("Menu");
        StateSwitcher switcher = Play.Find("Canvas/StateSwitcher").GetComponent<StateSwitcher>();
        switcher.ShowLevelsMenu();
        Assert.True(Play.Shown("Canvas/LevelsPopup"));
        Assert.False(Play.Shown("Canvas/ChooseGameMode"));
        Assert.False(Play.Shown("Canvas/SocialButtons"));
        switcher.ShowStartMenu();
        Assert.True(Play.Shown("Canvas/ChooseGameMode"));
        Assert.True(Play.Shown("Canvas/SocialButtons"));
        Assert.False(Play.Shown("Canvas/LevelsPopup"));

        Play.Find("Canvas/Tutorial/TutorialPanel").SetActive(true);
        // The test sets timeScale to 0 so that it can check the close button restoring it to 1.
        Time.timeScale = 0f;
        Play.Click("Canvas/Tutorial/TutorialPanel/CloseButton");
        Assert.False(Play.Shown("Canvas/Tutorial/TutorialPanel"));
        Assert.Equal(1f, Time.timeScale);
    }
}
