/*
 * Calls the player's water rescue when anything tagged Player enters this trigger.
 */
using UnityEngine;

public class LoseTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameController.Instance.player.RescueAfterWater();
        }
    }
}
