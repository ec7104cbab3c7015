/*
 * Fails the mission when the Player-tagged object enters this trigger, after setting the lose
 * menu's text to say why.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spectators : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            GameController.Instance.gameMenu.LoseMenu.GetComponentInChildren<Text>().text = "You've hit a spectator!";
            GameController.Instance.missionManager.LoseMission();
        }
    }
}
