/*
 * Drives a grid cursor over a tile field whose size, height and cell width come from LevelManager.
 * moveCursor dispatches on the tag of a pressed arrow: in move mode it steps the cursor one cell
 * after a bounds check, otherwise it rotates the current "cursor" object by 90° about a world
 * axis. After a step or rotation, the edited object's Test4, or the Test4 on the start object its
 * TargetVar links to, gets forceUpdate. After each step, checkForInterface looks for a cube at the
 * cursor and tells the interface and the menu whether an edit cube is there. Objects are found by
 * tag on each call.
 */
using System;
using UnityEngine;

public class CursorSettings : MonoBehaviour
{
		private float cubeWidth;
		private int xSteps;
		private int zSteps;
		private int yCubeLevels;
		private int screenX;
		private int screenY;
		public GameObject tileGeneratorHolder;
		private GameObject xPlusObj;
		private GameObject xMinusObj;
		private GameObject zPlusObj;
		private GameObject zMinusObj;
		private bool isEmptySpace;
		public LevelManager levelManagerScript;
		public Interface theInterfaceScript;
		public MenuController theMenuControllerScript;
		public CameraController theCameraControllerScript;
		public VibrateJNI theVibrateScript;
		private bool _move = true;
		private Vector3 tileField;
		public Camera mainCam;
	
		void Start ()
		{
				screenX = Screen.width;
				screenY = Screen.height;
				xPlusObj = levelManagerScript.moveArrows [0];
				xMinusObj = levelManagerScript.moveArrows [1];
				zPlusObj = levelManagerScript.moveArrows [2];
				zMinusObj = levelManagerScript.moveArrows [3];
				xSteps = levelManagerScript.xTiles;
				zSteps = levelManagerScript.zTiles;
				// The highest cell index on x and z, so x may go up to cubeWidth * (xSteps - 1).
				tileField = new Vector3 (xSteps - 1, 0, zSteps - 1);
				yCubeLevels = levelManagerScript.yHeight;
				cubeWidth = levelManagerScript.offset;
				// Starts in the middle cell: xSteps 5 and cubeWidth 2 give 5/2 = 2 by integer
				// division, so x = 4, at y = 1.
				transform.position = new Vector3 (Mathf.Floor (xSteps / 2) * cubeWidth, 1, Mathf.Floor (zSteps / 2) * cubeWidth);
				checkForInterface ();
		}
	
		void Update ()
		{
		}
	
		void OnGUI ()
		{
		}
	
		public void moveCursor (string tagName)
		{
				if (_move) {
					
						// Directions are matched against the arrow objects' tags, while the y
						// arrows use literal tags; the int argument selects the vector component,
						// with 0 = x, 1 = y and 2 = z.
						if (tagName == xPlusObj.transform.tag) {
								checkBounds (new Vector3 (1, 0, 0), 0);
						} else if (tagName == xMinusObj.transform.tag) {
								checkBounds (new Vector3 (-1, 0, 0), 0);
						} else if (tagName == zPlusObj.transform.tag) {
								checkBounds (new Vector3 (0, 0, 1), 2);
						} else if (tagName == zMinusObj.transform.tag) {
								checkBounds (new Vector3 (0, 0, -1), 2);
						} else if (tagName == "yPlus") {
								checkHeight (new Vector3 (0, 1, 0), 1);
						} else if (tagName == "yMinus") {
								checkHeight (new Vector3 (0, -1, 0), 1);
						}
					
				} else {
						// In rotate mode the step is applied to the cursor object instead of
						// moving the cursor.
						GameObject editObject = getCursorObj ("cursor");
						if (editObject != null) {
								if(levelManagerScript.vibraSetting)theVibrateScript.vibrate (50);
								if (tagName == xPlusObj.transform.tag) {
										rotateCube (new Vector3 (0, 0, -90), editObject); 
								} else if (tagName == xMinusObj.transform.tag) {
										rotateCube (new Vector3 (0, 0, 90), editObject); 
								} else if (tagName == zPlusObj.transform.tag) {
										rotateCube (new Vector3 (90, 0, 0), editObject); 
								} else if (tagName == zMinusObj.transform.tag) {
										rotateCube (new Vector3 (-90, 0, 0), editObject); 
								} else if (tagName == "yPlus") {
										rotateCube (new Vector3 (0, -90, 0), editObject);
								} else if (tagName == "yMinus") {
										rotateCube (new Vector3 (0, 90, 0), editObject);
								}
								if (editObject.GetComponentInChildren (typeof(Test4)) != null) {
										(editObject.GetComponentInChildren (typeof(Test4)) as Test4).forceUpdate=true;
								} else if (editObject.GetComponentInChildren (typeof(TargetVar)) != null) {
										((editObject.GetComponentInChildren (typeof(TargetVar)) as TargetVar).startObject.GetComponentInChildren (typeof(Test4)) as Test4).forceUpdate=true;
								}
						}
					
				}
		}
	
		public bool checkIfPlaceable ()
		{
				// The first pass checks only cursor parts at even x, odd y and even z. Any
				// in-bounds part sets the result true, but an out-of-bounds part sets it false and
				// ends the pass; if no part lies on such a cell, the result stays false.
				GameObject[] cursors = GameObject.FindGameObjectsWithTag ("cursor");
				bool cursorInBound=false;
				GameObject temp = getCursorObj ("cursor");
				foreach (GameObject i in cursors) {
						if (modulo (i.transform.position.x, 2) == 0) {
								if (modulo (i.transform.position.y, 2) == 1) {
										if (modulo (i.transform.position.z, 2) == 0) {
												if (Mathf.Round (i.transform.position.x) >= 0 && Mathf.Round (i.transform.position.x) <= cubeWidth * (xSteps - 1) && Mathf.Round (i.transform.position.z) >= 0 && Mathf.Round (i.transform.position.z) <= cubeWidth * (zSteps - 1) && Mathf.Round (i.transform.position.y) >= 1 && Mathf.Round (i.transform.position.y) <= cubeWidth * (yCubeLevels - 1) + 1) {
														cursorInBound= true; // placeable
												} else {
														cursorInBound= false; // cursor out of bounds
														break;
												}
										}
								}
						}
				}

				GameObject[] cubes = GameObject.FindGameObjectsWithTag ("cube");
				// Any cursor part sitting on a cube's position makes the result false. The break
				// leaves only the inner loop, but nothing sets the result true again, so it stays
				// false.
				foreach (GameObject i in cursors) {
						foreach (GameObject j in cubes) {
								// The floored modulo keeps negative odd y from being skipped, as
								// a plain % would do.
								if (modulo (i.transform.position.x, 2) == 0) {
										if (modulo (i.transform.position.y, 2) == 1) {
												if (modulo (i.transform.position.z, 2) == 0) {
														if (i.transform.position == j.transform.position)
																cursorInBound= false; // not placeable
														if (!cursorInBound) {
																break;
														}
												}
										}
								}
						}
				}
				// True only if some cursor part was in bounds, none was out of bounds and none
				// overlaps a cube.
				return cursorInBound;
		}
	
		public GameObject getObjectAtCursorPos ()
		{
				GameObject[] cubes = GameObject.FindGameObjectsWithTag ("cube");
				foreach (GameObject i in cubes) {
						// Uses Unity's Vector3 equality, which tolerates tiny float differences,
						// and returns the outermost "cube"-tagged ancestor of the match.
						if (transform.position == i.transform.position)
								return getParentByObj (i);
				}
				return null;
		}
	
		private void checkBounds (Vector3 m, int comp)
		{
				// The lower check adds one unit and the upper check adds a full cell: with
				// cubeWidth 2, x = 0 moving -1 gives -1 and is refused, and x = 8 with xSteps 5
				// moving +1 gives 10 > 8 and is refused.
				if ((transform.position + m) [comp] >= 0) {
						if ((transform.position + m * cubeWidth) [comp] <= (cubeWidth * tileField) [comp]) {
								if(levelManagerScript.vibraSetting)theVibrateScript.vibrate (50);
								transform.position = transform.position + m * cubeWidth;
								checkForInterface ();
								GameObject editObject = getCursorObj ("cursor");
								if (editObject != null) {
										if (editObject.GetComponentInChildren (typeof(Test4)) != null) {
												(editObject.GetComponentInChildren (typeof(Test4)) as Test4).forceUpdate=true;
										} else if (editObject.GetComponentInChildren (typeof(TargetVar)) != null) {
												((editObject.GetComponentInChildren (typeof(TargetVar)) as TargetVar).startObject.GetComponentInChildren (typeof(Test4)) as Test4).forceUpdate=true;
										}
								}
						}
				}
		}
	
		private void checkHeight (Vector3 m, int comp)
		{
				// Height runs from 1 to 1 + cubeWidth * (yCubeLevels - 1); with yCubeLevels 3 and
				// cubeWidth 2, y = 5 is the top.
				if ((transform.position + m) [comp] >= 1) {
						if ((transform.position + m * cubeWidth) [comp] <= 1 + cubeWidth * (yCubeLevels - 1)) {
								if(levelManagerScript.vibraSetting)theVibrateScript.vibrate (50);
								transform.position = transform.position + m * cubeWidth;
								Vector3 position = transform.position;
								// Rounding y keeps later position comparisons from failing on
								// float drift.
								position.y = Mathf.Round (position.y);
								transform.position = position;
								checkForInterface ();
								GameObject editObject = getCursorObj ("cursor");
								if (editObject != null) {
										if (editObject.GetComponentInChildren (typeof(Test4)) != null) {
												(editObject.GetComponentInChildren (typeof(Test4)) as Test4).forceUpdate=true;
										} else if (editObject.GetComponentInChildren (typeof(TargetVar)) != null) {
												((editObject.GetComponentInChildren (typeof(TargetVar)) as TargetVar).startObject.GetComponentInChildren (typeof(Test4)) as Test4).forceUpdate=true;
										}
								}
						}
				}
		}
	
		/// <summary>
		/// editCubeOn is true only when the object under the cursor has a Test4 with start set and
		/// a target tagged "cube", or a TargetVar with a startObject; the interface is initialized
		/// with that Test4.
		/// </summary>
		public void checkForInterface ()
		{
				GameObject obj = getObjectAtCursorPos ();
				bool editCubeOn = false;
				if (obj != null) {
						if (obj.GetComponentInChildren (typeof(Test4)) != null) {
								if ((obj.GetComponentInChildren (typeof(Test4)) as Test4).start != null && 
										(obj.GetComponentInChildren (typeof(Test4)) as Test4).target != null && (obj.GetComponentInChildren (typeof(Test4)) as Test4).target.tag == "cube") {

										theInterfaceScript.initializeInterface (obj.GetComponentInChildren (typeof(Test4)) as Test4);
										editCubeOn = true;
								} else {
										editCubeOn = false;
								}
						} else if (obj.GetComponentInChildren (typeof(TargetVar)) != null) {
								if ((obj.GetComponentInChildren (typeof(TargetVar)) as TargetVar).startObject != null) {
										theInterfaceScript.initializeInterface ((obj.GetComponentInChildren (typeof(TargetVar)) as TargetVar).startObject.GetComponentInChildren (typeof(Test4)) as Test4);
										editCubeOn = true;
								} else {
										editCubeOn = false;
								}
						} else {
								editCubeOn = false;
						}
				} else {
						editCubeOn = false;
				}
				theMenuControllerScript.setEditCubeOn (editCubeOn);
		}
	
		public GameObject getCursorObj (String tagToGet)
		{
				GameObject o = null;
				GameObject[] cursor = GameObject.FindGameObjectsWithTag (tagToGet);
				for (int i = 0; i < cursor.Length; i++) {
						// Picks the first tagged object whose parent carries a different tag,
						// which skips children of a tagged hierarchy.
						if (cursor [i].transform.parent.tag != tagToGet) {
								o = cursor [i];
								break;
						}
				}
				return o;
		}
	
		public GameObject getParentByObj (GameObject ObjToCheck)
		{
				GameObject myObj = ObjToCheck;
				// Climbs while the parent is tagged "cube" and stops at the first untagged parent
				// or at the root.
				while ((myObj.transform.parent != null) && myObj.transform.parent.gameObject.tag == "cube")
						myObj = myObj.transform.parent.gameObject;
				return myObj;
		}
	
		public GameObject getParentByObjTag (GameObject ObjToCheck, String tag)
		{
				GameObject myObj = ObjToCheck;
				while ((myObj.transform.parent != null) && myObj.transform.parent.gameObject.tag == tag)
						myObj = myObj.transform.parent.gameObject;
				return myObj;
		}
	
		private void rotateCube (Vector3 axis, GameObject rotateObject)
		{
				// Space.World keeps the arrow axes fixed regardless of how the object is already
				// turned.
				rotateObject.transform.Rotate (axis, Space.World);
		}
	
		public void deleteCursor ()
		{
				var editObject = getCursorObj ("cursor");
				if (editObject != null)
						Destroy (editObject);

		}
	
		// ###############################DATENHALTUNG#######################################
	
		// eine Liste von Objekten einer bestimmten Komponente und eines bestimmten Tags
	
		public GameObject[] getObjectsByComponentTag (String compName, String tagName)
		{
				// Keeps only objects with a component of the given name, collected in a
				// UnityScript array and converted to GameObject[].
				GameObject[] allObjects = GameObject.FindGameObjectsWithTag (tagName);
				UnityScript.Lang.Array objectList = new UnityScript.Lang.Array ();
				for (int i = 0; i < allObjects.Length; i++) {
						if (allObjects [i].GetComponent (compName) != null) {
								objectList.push (allObjects [i]);
						}
				}
				return (GameObject[]) objectList.ToBuiltin (typeof(GameObject));
		} // end getObjectsByComponentTag()
	
		private float modulo (float a, float b)
		{
				// Both inputs are rounded to integers, then a floored modulo takes the sign of b:
				// 2.9 rounds to 3 and gives 1, and -3 gives -3 - 2 * Floor(-1.5) = 1.
				float roundedA = Mathf.RoundToInt (a);
				float roundedB = Mathf.RoundToInt (b);
				return (roundedA - roundedB * Mathf.Floor (roundedA / roundedB));
		}

	
		// ###########PROPERTIES##################

		public bool move {
				// True means arrows step the cursor; false means they rotate the cursor object.
				get { return _move; }
				set { _move = value;}
		}
}
