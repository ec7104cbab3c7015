/*
 * Holds the saved game state: gold, level progress per mode, the selected car, and a CarData for
 * each car type with its upgrade levels. PlayerData is a lazily created singleton whose Data
 * property loads or builds that state. Each mutator writes it back through Save at once. Gold
 * changes raise OnGoldChange so listeners can refresh.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public enum Upgrade {
    Engine,
    Brakes,
    Tires,
    Clearance
}

[Serializable]
public class GameData {
    public int gold;
    public int highestLevelCareer = 1;
    public int highestLevelSingleRide = 1;
    public Dictionary<CarType, CarData> Cars;
    public CarType selectedCar;
}

[Serializable]
public class CarData {
    public CarType type;
    public CarParamters StartCarParamters;
    public Dictionary<Upgrade, int> UpgradeLevels;
	public bool bouth;
	public int price;
	/// <summary>
	/// Every Upgrade value starts at level 1.
	/// </summary>
	public CarData () {
		UpgradeLevels = new Dictionary<Upgrade, int> ();
        Array upgrades = Enum.GetValues(typeof(Upgrade));
        foreach (Upgrade upgrade in upgrades) {
            UpgradeLevels.Add (upgrade, 1);
        }
	}

    /// <summary>
    /// Copies into a new UpgradeLevels dictionary, so upgrades made on a save never touch the
    /// source data. StartCarParamters is a class, so that reference is shared.
    /// </summary>
    public CarData (CarData other) {
        type = other.type;
        StartCarParamters = other.StartCarParamters;
        bouth = other.bouth;
        price = other.price;
        UpgradeLevels = new Dictionary<Upgrade, int> ();
        foreach (var upgrade in other.UpgradeLevels) {
            UpgradeLevels.Add (upgrade.Key, upgrade.Value);
        }
    }
}

[Serializable]
public class CarParamters {
    public int Engine;
    public int Brake;
    public int Tires;
    public int Clearance;

	public CarParamters () {
        Engine = 0;
        Brake = 0;
        Tires = 0;
        Clearance = 0;
    }

}

/// <summary>
/// The player's progress for the whole run, over both scenes. GameData is kept in PlayerPrefs with
/// Newtonsoft.Json, since Unity's JsonUtility can't write its dictionaries.
/// </summary>
public class PlayerData
{
    private const string SaveKey = "GameData";
    /// <summary>
    /// Replace makes Json.NET build new collections rather than fill the ones constructors already
    /// made, such as the level-1 entries in CarData's UpgradeLevels.
    /// </summary>
    private static readonly Newtonsoft.Json.JsonSerializerSettings JsonSettings = new Newtonsoft.Json.JsonSerializerSettings { ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace };

    private static PlayerData instance;
    public static PlayerData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerData();
                // Reading Data here loads or creates the save on first use.
                instance.CurrentSelectedCarType = instance.Data.selectedCar;
            }
            return instance;
        }
    }

    public static event Action<int> OnGoldChange;

    /// <summary>
    /// Counted from 1. maxCountLevels is one past the last level: RaceController.races holds
    /// maxCountLevels - 1 races.
    /// </summary>
    public int missionLevel = 1;
    public int maxCountLevels = 40;
    public GameMode CurrentGameMode;
    public CarType CurrentSelectedCarType;
    public DefaultData DefaultCarParameters = Resources.Load<DefaultData>("DefaultData");

    private GameData data;

    /// <summary>
    /// Loaded from PlayerPrefs, or made from DefaultCarParameters when nothing is kept, as after
    /// LevelsPopup.ClearData.
    /// </summary>
    private GameData Data
    {
        get
        {
            // Also rebuilds when the key was deleted while running, which drops the cached state.
            if (data == null || !PlayerPrefs.HasKey(SaveKey))
            {
                if (PlayerPrefs.HasKey(SaveKey))
                {
                    data = Newtonsoft.Json.JsonConvert.DeserializeObject<GameData>(PlayerPrefs.GetString(SaveKey), JsonSettings);
                }
                else
                {
                    data = new GameData();
                    data.Cars = new Dictionary<CarType, CarData>();
                    foreach (CarData car in DefaultCarParameters.cars)
                    {
                        // Each default car is copied so the DefaultData asset stays unchanged.
                        data.Cars.Add(car.type, new CarData(car));
                    }
                    Save();
                }
                // Keeps the runtime selection in step with whatever was loaded or rebuilt.
                CurrentSelectedCarType = data.selectedCar;
            }
            return data;
        }
    }

    public int highestLevel
    {
        // Career and SingleRide keep separate progress; any mode other than SingleRide uses the
        // career counter.
        get { return CurrentGameMode == GameMode.SingleRide ? Data.highestLevelSingleRide : Data.highestLevelCareer; }
        set
        {
            if (CurrentGameMode == GameMode.SingleRide)
                Data.highestLevelSingleRide = value;
            else
                Data.highestLevelCareer = value;
            Save();
        }
    }

    public Dictionary<CarType, CarData> Cars
    {
        get { return Data.Cars; }
    }

    public static int Gold
    {
        get { return Instance.Data.gold; }
    }

    public static Dictionary<CarType, CarParamters> CarsStartParams
    {
        get
        {
            // A fresh dictionary is built on each read.
            var result = new Dictionary<CarType, CarParamters>();
            foreach (var car in Instance.Cars)
            {
                result.Add(car.Key, car.Value.StartCarParamters);
            }
            return result;
        }
    }

    /// <summary>
    /// A negative value spends gold. The total is saved before listeners receive the new amount.
    /// </summary>
    public static void AddGold(int value)
    {
        Instance.Data.gold += value;
        Instance.Save();
        if (OnGoldChange != null)
        {
            OnGoldChange(Gold);
        }
    }

    public static bool HaveGold(int value)
    {
        return Gold >= value;
    }

    public static void UpgradeCar(Upgrade upgrade)
    {
        // Raises the level of the currently selected car, with no upper limit here. A car type
        // missing from Cars throws KeyNotFoundException.
        Instance.Cars[Instance.CurrentSelectedCarType].UpgradeLevels[upgrade]++;
        Instance.Save();
    }

    public static int GetCurrentUpgradeLevel(Upgrade upgrade)
    {
        return Instance.Cars[Instance.CurrentSelectedCarType].UpgradeLevels[upgrade];
    }

    public void ChooseCar(CarType type)
    {
        // Sets both the runtime selection and the saved one.
        CurrentSelectedCarType = type;
        Data.selectedCar = type;
        Save();
    }

    public void Save()
    {
        PlayerPrefs.SetString(SaveKey, Newtonsoft.Json.JsonConvert.SerializeObject(data));
    }
}
