/*
 * Row of stage markers for one upgrade. The first child of each offStages object is its lit
 * version, which Init caches. SetStage lights the first markers up to the stage and writes the
 * stage label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : MonoBehaviour
{

    public GameObject[] offStages;

    GameObject[] onStages;

    public Text stageText;
    public Text costText;

    public int curStage = 1;

    /// <summary>
    /// Runs Init early so onStages exists before any SetStage call.
    /// </summary>
    void Awake()
    {
        Init();
    }

    public void Init()
    {
        onStages = new GameObject[offStages.Length];
        for (int i = 0; i < onStages.Length; i++)
        {
            onStages[i] = offStages[i].transform.GetChild(0).gameObject;
        }
    }

    public void SetStage(int stage)
    {
        curStage = stage;
        for (int i = 0; i < offStages.Length; i++)
        {
            // With stage 3, markers 0 to 2 are lit and the label reads Stage 3/10.
            onStages[i].SetActive(i < stage);
        }
        stageText.text = "Stage " + curStage.ToString() + "/10";
    }

    public void AddStage()
    {
        SetStage(curStage + 1);
    }

    public void SetUpgradeCostText(string cost)
    {
        costText.text = cost;
    }
}
