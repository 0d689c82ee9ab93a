/*
 * Keeps the marble's rigidbody awake and reports its contacts to MarbleCam1, which tilts the
 * camera by the averaged contact normal.
 */
using System;
using UnityEngine;

[Serializable]
public class Marble : MonoBehaviour
{
    public MarbleCam1 theMarbleCamScript;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void FixedUpdate()
    {
        // Waking the body every physics step keeps collision callbacks coming even when the marble
        // comes to rest.
        if (rigidbody.IsSleeping())
        {
            rigidbody.WakeUp();
        }
    }

    public virtual void OnCollisionStay(Collision collision)
    {
        // Averages the contact normals: two contacts with normals (0,1,0) and (1,0,0) give
        // (0.5,0.5,0).
        Vector3 normalSum = Vector3.zero;
        foreach (ContactPoint contactPoint in collision.contacts)
        {
            normalSum += contactPoint.normal;
        }
        theMarbleCamScript.collisionNormal = normalSum / collision.contacts.Length;
        theMarbleCamScript.isInContact = true;
    }

    public virtual void OnCollisionExit()
    {
        theMarbleCamScript.isInContact = false;
    }

    public virtual void Main()
    {
    }
}
