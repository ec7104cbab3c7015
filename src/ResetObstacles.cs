/*
 * Records the world position and rotation of each descendant on the Street layer once, then puts
 * them all back every time the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResetObstacles : MonoBehaviour
{
    private List<Transform> moveObjectsTransforms;
    Vector3[] positions;
    Quaternion[] rotations;

    private void Awake()
    {
        moveObjectsTransforms = new List<Transform>();
        Transform[] trans = GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            // GetComponentsInChildren includes this object itself, so it is recorded too if it is
            // on that layer.
            if (trans[i].gameObject.layer == LayerMask.NameToLayer("Street"))
            {
                moveObjectsTransforms.Add(trans[i]);
            }
        }

        positions = new Vector3[moveObjectsTransforms.Count];
        rotations = new Quaternion[moveObjectsTransforms.Count];
        // Poses are taken in Awake, which runs before the first OnEnable, so the first reset
        // leaves them unchanged.
        for (int i = 0; i < moveObjectsTransforms.Count; i++)
        {
            positions[i] = moveObjectsTransforms[i].position;
            rotations[i] = moveObjectsTransforms[i].rotation;
        }
    }

    private void OnEnable()
    {
        Reset();
    }

    private void Reset()
    {
        for (int i = 0; i < moveObjectsTransforms.Count; i++)
        {
            moveObjectsTransforms[i].position = positions[i];
            moveObjectsTransforms[i].rotation = rotations[i];
        }
    }
}
