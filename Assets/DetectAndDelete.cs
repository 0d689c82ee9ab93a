/*
 * Copies the level flag from LevelManager at start, and resets a deleted-marble counter after each
 * frame's updates.
 */
using UnityEngine;

public class DetectAndDelete : MonoBehaviour
{
	public MenuController theMenuControllerScript;
	public Camera mainCam;
	public LevelManager theLevelManagerScript;
	private bool isLevel;
	public CheckPointGenerator theCheckPointGenScript;
	private int numberOfDeletedMarbles;
	
	void Start ()
	{
		isLevel=theLevelManagerScript.bIsLevel;
	}
	
	void Update ()
	{
	}
	
	void LateUpdate ()
	{
	
		numberOfDeletedMarbles = 0;
	}
    
}
