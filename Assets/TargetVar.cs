using UnityEngine;

/// <summary>
/// Sits on a track piece's target cube; startObject is the piece (the object holding Test4) that
/// ends on it.
/// </summary>
public class TargetVar : MonoBehaviour
{
	public GameObject startObject;
}
