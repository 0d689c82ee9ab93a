using UnityEngine;

/// <summary>
/// The in-game menu: puts placed pieces on a layer and tag, shows the edit and done items, and hands
/// the arrow taps to the cursor.
/// </summary>
public class MenuController : MonoBehaviour
{
	public GameObject editCube;
	public GameObject next;
	public InputController theInputControllerScript;
	public CursorSettings theCursorScript;

	void LateUpdate ()
	{
		// Runs after InputController.Update, so hitMenu is this click's menu item.
		if (Input.GetMouseButtonDown (0) && theInputControllerScript.isMenuItem) {
			string tag = theInputControllerScript.hitMenu.collider.tag;
			if (tag == "moveItems")
				theCursorScript.move = true;
			else if (tag == "rotateItems")
				theCursorScript.move = false;
			else if (tag == "xPlus" || tag == "xMinus" || tag == "zPlus" || tag == "zMinus" || tag == "yPlus" || tag == "yMinus")
				theCursorScript.moveCursor (tag);
		}
	}

	public void changeLayersRecursively (Transform obj, string layerName)
	{
		obj.gameObject.layer = LayerMask.NameToLayer (layerName);
		foreach (Transform child in obj)
			changeLayersRecursively (child, layerName);
	}

	public void changeTagsRecursively (Transform obj, string tagName)
	{
		obj.gameObject.tag = tagName;
		foreach (Transform child in obj)
			changeTagsRecursively (child, tagName);
	}

	public void setEditCubeOn (bool on)
	{
		editCube.active = on;
	}

	public void setDone ()
	{
		next.active = true;
	}
}
