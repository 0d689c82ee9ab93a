/*
 * Tracks whether the latest left mouse press landed on a menu control. On each press, Update casts
 * a ray from the menu camera against menu-layer colliders and sets two flags from the hit
 * collider's tag. The read-only properties expose those flags, so other components see the result
 * of the most recent press until the next one.
 */
using UnityEngine;

[System.Serializable]
public class InputController : MonoBehaviour {


	bool _isMainItem;
	
	bool _isMenuItem;

	public RaycastHit hitMenu;
	public RaycastHit hitMain;
	public Camera menuCam;
	public Camera mainCam;
	int layerMaskMain = 1 << 8;
	/// <summary>
	/// Bit masks for Raycast: 1 &lt;&lt; 9 is 512, so only colliders on layer 9 are hit; 1 &lt;&lt;
	/// 8 selects layer 8 alone.
	/// </summary>
	int layerMaskMenu = 1 << 9;


	void  Start (){

	}
	
	
	void  Update (){

		
		if (Input.GetMouseButtonDown(0)) {
			Ray ray = new Ray();
			if (mainCam.gameObject.active)
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			Ray rayMenu = menuCam.ScreenPointToRay(Input.mousePosition);
			// Mathf.Infinity lets the ray reach any distance; hitMenu is public, so the last hit
			// stays readable elsewhere.
			if (Physics.Raycast (rayMenu, out hitMenu, Mathf.Infinity, layerMaskMenu)) {
				// A listed tag marks the press as a menu press and clears the main flag; any other
				// tag, or no hit, clears only the menu flag and leaves _isMainItem as it was.
				if (hitMenu.collider.tag == "setCube" || 
				    hitMenu.collider.tag == "magnet" ||
				    hitMenu.collider.tag == "rotateItems" ||
				    hitMenu.collider.tag == "delete" ||
				    hitMenu.collider.tag == "escape" ||
				    hitMenu.collider.tag == "startTangent" ||
				    hitMenu.collider.tag == "targetTangent" ||
				    hitMenu.collider.tag == "targetAngle" ||                                                    
				    hitMenu.collider.tag == "midAngle" ||
				    hitMenu.collider.tag == "startAngle" ||
				    hitMenu.collider.tag == "moveItems" ||
				    hitMenu.collider.tag == "zoom" ||
				    hitMenu.collider.tag == "sphere" ||
				    hitMenu.collider.tag == "showToolGroup" ||
				    hitMenu.collider.tag == "showViewGroup" ||
				    hitMenu.collider.tag == "showItems" ||
				    hitMenu.collider.tag == "zoom" ||
				    hitMenu.collider.tag == "pan" ||
				    hitMenu.collider.tag == "cursorView" ||
				    hitMenu.collider.tag == "toggleCamView" ||
				    hitMenu.collider.tag == "destroyMarbles" ||
				    hitMenu.collider.tag == "spherePlus" ||
				    hitMenu.collider.tag == "editCube" ||
				    hitMenu.collider.tag == "next")
				{
					_isMenuItem = true;
					_isMainItem = false;
				}
				else if (hitMenu.collider.tag == "yPlus" ||
				         hitMenu.collider.tag == "yMinus")  {                                                          
					_isMenuItem = true;
					_isMainItem = false;
				}
				else if(hitMenu.collider.tag == "xPlus" ||
				        hitMenu.collider.tag == "xMinus" ||
				        hitMenu.collider.tag == "zPlus" ||
				        hitMenu.collider.tag == "zMinus")
				{

					_isMainItem = false;
					_isMenuItem = true;
				}
				else
					_isMenuItem = false;
				
			}
			
			
			else  _isMenuItem = false;
			
		}
		
	}//update
	
	
	/// <summary>
	/// Keeps its value between frames, because Update changes it only when a new press occurs.
	/// </summary>
	public bool isMenuItem{
		get{
			return _isMenuItem;
		}
	}
	
	public bool isMainItem{
		get{
			return _isMainItem;
		}
	}
	
}
