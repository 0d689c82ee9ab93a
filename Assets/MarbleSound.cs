/*
 * Plays rolling and click sounds for the marble from a count of the colliders it touches, with
 * each volume scaled by its speed.
 */
using System;
using UnityEngine;

[Serializable]
public class MarbleSound : MonoBehaviour
{
    public AudioSource rollSource;
    public AudioSource clickSource;
    private int numberOfCollisions;
    private int lastNumber;
    private float collisionEnd;
    private bool playClick = true;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Clicks once when contact goes from none to one, at volume speed/40 capped at 0.3: speed
        // 8 gives 0.2, and 20 is capped at 0.3.
        if (numberOfCollisions == 1 && lastNumber == 0 && playClick)
        {
            clickSource.volume = Mathf.Clamp(Vector3.Magnitude(rigidbody.velocity) / 40f, 0f, 0.3f);
            clickSource.Play();
            playClick = false;
        }
        if (numberOfCollisions != 0)
        {
            // Roll volume is speed/3 capped at 1, so speed 1.5 gives 0.5; with no contacts it is
            // silent.
            rollSource.volume = Mathf.Clamp(Vector3.Magnitude(rigidbody.velocity) / 3f, 0f, 1f);
        }
        if (numberOfCollisions == 0)
        {
            rollSource.volume = 0f;
        }
    }

    public virtual void OnCollisionEnter(Collision col)
    {
        // Saving the count before the increment makes a first contact read 1 after 0, which Update
        // needs to click.
        lastNumber = numberOfCollisions;
        numberOfCollisions++;
        // Contact that starts within 0.1 s of the last exit counts as continued rolling and gets
        // no click.
        if (!(Time.time - collisionEnd <= 0.1f))
        {
            playClick = true;
        }
        else
        {
            playClick = false;
        }
    }

    public virtual void OnCollisionExit(Collision col)
    {
        numberOfCollisions--;
        lastNumber = numberOfCollisions;
        collisionEnd = Time.time;
    }

    public virtual void OnCollisionStay()
    {
    }

    public virtual void Main()
    {
    }
}
