using System.Collections.Generic;
using System;
using UnityEngine;

public enum Upgrade {
    Engine,
    Brakes,
    Tires,
    Clearance
}

/// <summary>
/// Player progress. Level counters start at 1.
/// </summary>
[Serializable]
public class GameData {
    public int gold;
    public int highestLevelCareer = 1;
    public int highestLevelSingleRide = 1;
    public Dictionary<CarType, CarData> Cars;
}

[Serializable]
public class CarData {
    public CarType type;
    public CarParamters StartCarParamters;
    public Dictionary<Upgrade, int> UpgradeLevels;
	public bool bouth;
	public int price;
	/// <summary>
	/// Every upgrade in the enum starts at level 1, so the upgrade price formula starts from
	/// StartPrice + IncremetPrice.
	/// </summary>
	public CarData () {
		UpgradeLevels = new Dictionary<Upgrade, int> ();
        Array upgrades = Enum.GetValues(typeof(Upgrade));
        foreach (Upgrade upgrade in upgrades) {
            UpgradeLevels.Add (upgrade, 1);
        }
	}

    /// <summary>
    /// UpgradeLevels is copied into a new dictionary, so upgrading the copy leaves the source
    /// unchanged. StartCarParamters still refers to the same object.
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
