using UnityEngine;

/// <summary>
/// Speeds up any marble that enters the trigger.
/// </summary>
public class Accelerator : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter(Collider theColl)
	{
		if (theColl.tag == "marble") {
			// Triples the speed, capped at 15. Example: 4 becomes 12, while 6 becomes 18 and is
			// cut to 15.
			theColl.rigidbody.velocity *= 3;
			theColl.rigidbody.velocity = Vector3.ClampMagnitude (theColl.rigidbody.velocity, 15);
		}
	}
}
