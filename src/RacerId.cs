using UnityEngine;

/// <summary>
/// The racer number of an AI car, from 1; the player is racer 0.
/// </summary>
public class RacerId : MonoBehaviour
{
    public int id;
}
