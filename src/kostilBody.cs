/*
 * Damps sudden velocity jumps of a Rigidbody after each physics step, and runs only while the
 * component is enabled. When velocity has changed by more than RangeLimitChange since the last
 * step, it is replaced with the previous velocity scaled by downChange. A jump of twice the limit
 * or more is scaled by downChange squared instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class kostilBody : MonoBehaviour
{

    public Rigidbody SelfRigidbody;

    public Vector3 curentVelosVector3;
    public Vector3 oldVelosVector3;
    public float RangeLimitChange = 0.5f;
    public float downChange = 0.9f;


    void OnEnable()
    {
        StartCoroutine(updte());        
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator updte()
    {        
        while (true)
        {
            yield return new WaitForFixedUpdate();
            // Compares the velocity after the physics step with the one stored after the last
            // correction.
            curentVelosVector3 = SelfRigidbody.velocity;
            float distansDelta = Vector3.Distance(oldVelosVector3, curentVelosVector3);
            // With a limit of 0.5 and downChange of 0.9, an old velocity of (10,0,0) and a new one
            // of (10.7,0,0) give (9,0,0), while a new one of (12,0,0) gives (8.1,0,0).
            if (distansDelta > RangeLimitChange)
            {
                if (distansDelta < RangeLimitChange * 2)
                {
                    
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange, oldVelosVector3.y * downChange, oldVelosVector3.z * downChange);
                }
                else
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange * downChange, oldVelosVector3.y * downChange * downChange, oldVelosVector3.z * downChange * downChange);
                }
            }
            oldVelosVector3 = SelfRigidbody.velocity;
        }
    }
}
