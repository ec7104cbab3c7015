/*
 * Checks that progress is kept in PlayerData: a career win, a car bought and chosen, and an engine
 * upgrade must all survive Restart. The level list's ClearButton must put the defaults back.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : TestGame
{
    [Fact]
    public void GoldACarAnUpgradeAndALevelSurviveARestart()
    {
        StartRace(GameMode.Career, 1);
        Play.DriveLap(Car);
        Play.DriveLap(Car);
        Play.Click("GameMenu/WinMenu/MenuButton");
        PlayerData.AddGold(1000);
        Play.Click("Canvas/ChooseGameMode/GarageButton");
        Play.Click("Canvas/Shop/GarageUI/RightArrow");
        Play.Click("Canvas/Shop/GarageUI/ChooseButton");
        Play.Click("Canvas/Shop/GarageUI/ChooseButton");
        Play.Click("Canvas/TopMenu/UpgradeButton");
        Play.Click(MenuController.Instance.shopMenu.Upgrades[0].UpgradeButton);
        int gold = PlayerData.Gold;
        // The sum is 190 left after the won race, plus the 1000 added, less 800 for the second car
        // and 40 for the first engine upgrade.
        Assert.Equal(190 + 1000 - 800 - 40, gold);

        Restart();
        Play.Open("Menu");
        Assert.Equal(gold.ToString(), Play.Text("Canvas/GoldText"));
        // Winning level 1 is expected to have raised highestLevel to 2.
        Assert.Equal(2, PlayerData.Instance.highestLevel);
        Assert.True(PlayerData.Instance.Cars[CarType.Car2].bouth);
        Assert.Equal(CarType.Car2, PlayerData.Instance.CurrentSelectedCarType);
        Assert.Equal(1, Shop.choosenCar);
        Assert.Equal(2, PlayerData.GetCurrentUpgradeLevel(Upgrade.Engine));
    }

    [Fact]
    public void ClearDataBringsBackTheDefaults()
    {
        PlayerData.AddGold(900);
        PlayerData.Instance.highestLevel = 7;
        PlayerData.Instance.Cars[CarType.Car5].bouth = true;
        Play.Open("Menu");
        Play.Click("Canvas/ChooseGameMode/CareerButton");
        Play.Click("Canvas/LevelsPopup/ClearButton");
        Assert.Equal(0, PlayerData.Gold);
        Assert.Equal(1, PlayerData.Instance.highestLevel);
        Assert.True(PlayerData.Instance.Cars[CarType.Car1].bouth);
        Assert.False(PlayerData.Instance.Cars[CarType.Car5].bouth);
        Assert.Equal(1, PlayerData.GetCurrentUpgradeLevel(Upgrade.Brakes));
    }
}
