using UnityEngine;

public class CheckPoint : MonoBehaviour
{
	public LevelManager theLevelManagerScript;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// A marble entering deactivates this checkpoint and reports to the level manager.
	/// </summary>
	void OnTriggerEnter (Collider coll)
	{
		if (coll.tag == "marble") {
			active=false;
			theLevelManagerScript.setCheckPointOk();
		}
	}
}
