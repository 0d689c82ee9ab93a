using UnityEngine;

/// <summary>
/// One sample of a Test4 path.
/// </summary>
public class Section4
{
	public Vector3 point;
	public Vector3 forwardDirection;
	public Vector3 upSideDirection;
	public Quaternion currentRotation;
}
