/*
 * Turns the camera to face along the marble's motion and tilts its up direction toward the surface
 * the marble touches, easing both over fractions of a second.
 */
using System;
using UnityEngine;

[Serializable]
public class MarbleCam1 : MonoBehaviour
{
    private Vector3 currentPos;
    private Vector3 lastPos;
    private Vector3 lookDir;
    private Vector3 nextLookDir;
    private Vector3 headDir;
    private Vector3 nextHeadDir;
    public Vector3 collisionNormal;
    public bool isInContact;

    public Rigidbody marble;
    private Vector3 marbleV = new Vector3(0f, 0f, 0f);
    private float MarbleVelocity;
    private Vector3 velocity = Vector3.zero;
    private float smoothTime = 0.2f;
    private Vector3 velocityNorm = Vector3.zero;
    private float smoothTimeNorm = 0.3f;

    public virtual void Start()
    {
        lastPos = transform.position + new Vector3(0f, 1f, 0f);
        headDir = Vector3.zero;
        lookDir = -Vector3.up;
        nextLookDir = Vector3.zero;
    }

    public virtual void Update()
    {
        // Only horizontal speed counts here. Above 1 the look target follows the full velocity;
        // otherwise the last target is kept, so a slow or stopped marble doesn't swing the camera.
        MarbleVelocity = new Vector2(marbleV.x, marbleV.z).magnitude;
        if (!(MarbleVelocity <= 1f))
        {
            nextLookDir = marbleV;
        }
        // Up follows the averaged contact normal only while the marble touches something and
        // moves; in the air or when slow it returns to world up.
        if (isInContact)
        {
            if (!(MarbleVelocity <= 1f))
            {
                nextHeadDir = collisionNormal;
            }
            else
            {
                nextHeadDir = Vector3.up;
            }
        }
        else
        {
            nextHeadDir = Vector3.up;
        }
        // Both directions ease toward their targets, up over 0.3 s and look over 0.2 s, with the
        // damping speeds carried between frames in the velocity fields.
        headDir = Vector3.SmoothDamp(headDir, nextHeadDir, ref velocityNorm, smoothTimeNorm);
        lookDir = Vector3.SmoothDamp(lookDir, nextLookDir, ref velocity, smoothTime);
        transform.rotation = Quaternion.LookRotation(lookDir, headDir);
        lastPos = currentPos;
    }

    public virtual void FixedUpdate()
    {
        // Velocity is sampled in the physics step and read by Update on the next frame.
        marbleV = marble.velocity;
    }

    public virtual void Main()
    {
    }
}
