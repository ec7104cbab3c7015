/*
 * Keeps the Text on this object showing the player's gold: it refreshes when enabled and on every
 * PlayerData.OnGoldChange while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnGoldChange : MonoBehaviour
{
    private void OnEnable()
    {
        PlayerData.OnGoldChange += ChangeGold;
        ChangeGold(PlayerData.Gold);
    }
    
    private void ChangeGold(int gold)
    {
        if (GetComponent<Text>())
        {
            GetComponent<Text>().text = gold.ToString();
        }
        else
        {
            Debug.LogErrorFormat("UnityEngine.UI.Text Component is Missing on GameObject {0}", gameObject);
        }
    }
    private void OnDisable()
    {
        // Unsubscribing stops the static event from calling disabled or destroyed labels.
        PlayerData.OnGoldChange -= ChangeGold;
    }
}
