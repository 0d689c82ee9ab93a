/*
 * Spins the object about its local down axis, rotationSpeed degrees per second.
 */
using UnityEngine;

public class Wheel01Rot : MonoBehaviour 
{
	public float rotationSpeed = 8f;
	
	void Start() 
	{
	
	}
	
	void Update() 
	{
		transform.Rotate(-Vector3.up * Time.deltaTime * rotationSpeed, Space.Self);
	}
}
