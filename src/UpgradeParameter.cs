/*
 * One upgrade row in the shop. It shows the selected car's value for its Upgrade, the price of the
 * next level, and an upgrade button that hides at level 10. A click raises the level through
 * PlayerData, takes the price from gold and refreshes every row through the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeParameter : MonoBehaviour
{
    public Upgrade upgrade;

    public Text value;
    public Text incremetValue;
    public Text Price;

    public Button UpgradeButton;

    // 基础价格
    [SerializeField]
    private int StartPrice = 30;
    // 增加的价格
    [SerializeField]
    private int IncremetPrice = 10;
    // 每级的提升数据
    [SerializeField]
    private int IncremetValue = 50;

    void Start()
    {
        // Replaces any listeners set in the Inspector with OnUpgrade.
        UpgradeButton.onClick.RemoveAllListeners();
        UpgradeButton.onClick.AddListener(OnUpgrade);
    }

    public void OnUpgrade()
    {
        PlayerData.UpgradeCar(upgrade);
        UpdateValues();

        var level = PlayerData.GetCurrentUpgradeLevel(upgrade);

        // Close button if it already upgraded
        if (level == 10)
        {
            UpgradeButton.gameObject.SetActive(false);
        }

        // The level was already raised, so level - 1 gives the price shown before the click. From
        // level 1, UpdateValues showed 30 + 1*10 = 40; after the upgrade this gives 30 + (2-1)*10
        // = 40.
        var price = StartPrice + (level - 1) * IncremetPrice;

        if (PlayerData.HaveGold(price))
        {
            PlayerData.AddGold(-price);
        }

        // Refreshes all rows, this one included, because the lower gold can disable other buttons
        // and this row's own refresh above ran before the charge.
        MenuController.Instance.shopMenu.UpdateValues();
    }

    public void UpdateValues()
    {
        // Overwritten for each Upgrade value; 100 stays only for values outside the switch.
        var startValue = 100;
        switch (upgrade)
        {
            case Upgrade.Engine:
                startValue = PlayerData.CarsStartParams[PlayerData.Instance.CurrentSelectedCarType].Engine;
                break;
            case Upgrade.Brakes:
                startValue = PlayerData.CarsStartParams[PlayerData.Instance.CurrentSelectedCarType].Brake;
                break;
            case Upgrade.Tires:
                startValue = PlayerData.CarsStartParams[PlayerData.Instance.CurrentSelectedCarType].Tires;
                break;
            case Upgrade.Clearance:
                startValue = PlayerData.CarsStartParams[PlayerData.Instance.CurrentSelectedCarType].Clearance;
                break;
            default:
                break;
        }

        var level = PlayerData.GetCurrentUpgradeLevel(upgrade);

        // The price is for the next level and the value is for the current one. With the default
        // fields, level 1 and a base of 200, the price is 40 and the value 250.
        var price = StartPrice + level * IncremetPrice;
        var currentValue = startValue + level * IncremetValue;

        Price.text = price.ToString();
        value.text = currentValue.ToString();
        UpgradeButton.gameObject.SetActive(!(level == 10));
        UpgradeButton.interactable = PlayerData.HaveGold(price);
    }

    [ContextMenu("Link Objects")]
    private void LinkObject()
    {
        value = transform.GetChild(0).GetComponent<Text>();
        Price = transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).GetComponent<Text>();
        UpgradeButton = transform.GetChild(1).GetComponent<Button>();
        incremetValue = transform.GetChild(1).transform.GetChild(1).GetComponent<Text>();
        incremetValue.text = "+" + IncremetValue.ToString();
    }
}
