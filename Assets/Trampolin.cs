/*
 * Boosts marbles entering the trigger along this object's up axis by their speed, held between 15
 * and 30, then caps the resulting speed at 15.
 */
using UnityEngine;

public class Trampolin : MonoBehaviour
{
    public float force;

    void Start()
    {
        
    }

    void Update()
    {

    }
    
    void OnTriggerEnter(Collider theColl)
    {
        
        if (theColl.tag == "marble") 
        {
            float waveStrength = Mathf.Clamp(theColl.rigidbody.velocity.magnitude, 15f, 30f);
            theColl.rigidbody.velocity = theColl.rigidbody.velocity + transform.up * waveStrength;
            theColl.rigidbody.velocity = Vector3.ClampMagnitude(theColl.rigidbody.velocity, 15f);
                       
        }
    }

}
