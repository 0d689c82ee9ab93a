/*
 * Orbits the camera around a target point and moves it with mouse or touch input, but only while
 * the InputController reports neither a main nor a menu item. A mouse drag or a one-finger drag
 * yaws the camera and the target about the world up axis, then pitches the camera about the
 * target's right axis. With two fingers, a pinch moves the camera along its view direction, and a
 * vertical drag raises or lowers the camera and the target together. testCube is reset to the
 * inverse of the camera's rotation at start and after each rotation.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
		float angleSpeed = 15;
		public Transform cameraTarget; 
		private bool lookAround = false;
		private bool lookAroundMulti = false;
		private Vector2 lastPoint = new Vector2 ();
		private Vector2 lastPointMulti = new Vector2 ();
		public Transform testCube;
		private float currentAngle;
		private float lastAngle;
		public LevelManager levelMScript;
		public InputController InputControllerScript;
		private bool multiTouch;
		private float lastDistance;
		private bool afterMultiTouch;
		private float maxY;
		private float pxDensity;
		private float pixConst;
	
		void Start ()
		{
				multiTouch = Input.multiTouchEnabled;
				lastAngle = this.transform.localEulerAngles.y;
		
				int xMaxcam = levelMScript.xTiles;
				int zMaxcam = levelMScript.zTiles;
				// With yHeight 3, maxY is 5, which is the upper limit for the target's height
				// during a two-finger vertical drag.
				maxY = levelMScript.yHeight*2-1;
				int offsetcam = levelMScript.offset;
				
				// Centers the target on the tile grid: xTiles 5 with offset 2 gives x = 4.
				cameraTarget.transform.position = new Vector3 ((xMaxcam - 1) * offsetcam / 2f, 0, (zMaxcam - 1) * offsetcam / 2f);
				// Places the camera 15 units from the target at 45° elevation, about 10.6 up and
				// 10.6 behind on z.
				this.transform.position = cameraTarget.transform.position + new Vector3 (0, 15 * Mathf.Sin (45 * Mathf.Deg2Rad), -15 * Mathf.Cos (45 * Mathf.Deg2Rad));
				this.transform.LookAt (cameraTarget);
				testCube.rotation = Quaternion.identity;
				testCube.rotation = Quaternion.Inverse (transform.rotation);
		
				pxDensity = Screen.dpi;
				// Scales touch deltas by screen density so that a drag of the same physical length
				// turns about as far: 175 dpi gives 2, and 350 dpi gives 1.
				pixConst=350/pxDensity;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (!InputControllerScript.isMainItem && !InputControllerScript.isMenuItem) {
						if (!multiTouch) {
				
								if (Input.GetMouseButtonDown (0) || lookAround) {
						
										if (Input.GetMouseButtonDown (0)) {
												lastPoint = Input.mousePosition;
												lookAround = true; 
										}
										if (Input.GetMouseButtonUp (0)) {
												lookAround = false;
												lastPoint = new Vector2 (-1, -1);
										}
										if (lookAround) {
												Vector2 currentPoint = Input.mousePosition;
												Vector2 deltaPos = (currentPoint - lastPoint);
												
												// The target turns by the same yaw as the camera so
												// that its right axis stays lined up for the pitch
												// that follows; every step is scaled by
												// Time.deltaTime.
												transform.RotateAround (cameraTarget.transform.position, Vector3.up, deltaPos.x * angleSpeed * Time.deltaTime);
												cameraTarget.transform.Rotate(Vector3.up*deltaPos.x * angleSpeed * Time.deltaTime);
												transform.RotateAround (cameraTarget.transform.position, -cameraTarget.right, deltaPos.y * angleSpeed * Time.deltaTime);
												testCube.rotation = Quaternion.identity;
												testCube.rotation = Quaternion.Inverse (transform.rotation);
												
												lastPoint = currentPoint;
										}
										
								}
						} else {

								int numOfTouches = Input.touchCount;
								// afterMultiTouch stays set from a two-finger gesture until every
								// finger is lifted, so the finger still down after a pinch does
								// not start a rotation.
								if (numOfTouches == 1 && !afterMultiTouch) {
										Touch touch = Input.GetTouch (0);
										if (touch.phase == TouchPhase.Began) {
								
										} else if (touch.phase != TouchPhase.Ended) {
												float deltaX= Mathf.Clamp(touch.deltaPosition.x*pixConst,-15,15);
												float deltaY= Mathf.Clamp(touch.deltaPosition.y*pixConst,-15,15);
												transform.RotateAround (cameraTarget.position, Vector3.up, deltaX * angleSpeed * Time.deltaTime);
												cameraTarget.Rotate(Vector3.up*deltaX * angleSpeed * Time.deltaTime);
												transform.RotateAround (cameraTarget.transform.position, -cameraTarget.right, deltaY * angleSpeed * Time.deltaTime);
												testCube.rotation = Quaternion.identity;
												testCube.rotation = Quaternion.Inverse (transform.rotation);
										} else if (touch.phase == TouchPhase.Ended) {
								
										}
								} else if (numOfTouches > 1) {
										afterMultiTouch = true;
										Touch touch1 = Input.GetTouch (0);
										Touch touch2 = Input.GetTouch (1);
										if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began) {
												// Resets the baseline whenever either finger lands,
												// so the first pinch frame does not jump.
												lastDistance = Vector2.Distance (touch2.position, touch1.position);
						
										} else if (touch1.phase != TouchPhase.Ended && touch2.phase != TouchPhase.Ended) {

												float deltaY1= Mathf.Clamp(touch1.deltaPosition.y*pixConst,-15,15);
												float distance = Vector2.Distance (touch2.position, touch1.position);
												// Half the change in finger separation, scaled and
												// clamped: a separation rising from 200 to 240 px at
												// pixConst 1 gives 20, which is clamped to 15.
												float deltaDistance = Mathf.Clamp(pixConst*((distance - lastDistance)/2),-15,15);
												lastDistance = distance;
												// Distanz des mittleren Punktes zur Kamera bestimmen
												float distCam=Vector3.Distance(cameraTarget.position,transform.position);
												// A positive delta moves forward. Zooming stops
												// within 6 units when moving closer and at 20 units
												// when moving away, but the opposite direction is
												// still allowed.
												if(!((distCam<=6 && deltaDistance>=0) || (distCam>=20 && deltaDistance<=0)))
												transform.Translate (transform.forward *deltaDistance*Time.deltaTime,Space.World);
												
												// Blocks lowering below 0 and raising above maxY.
												// Camera and target shift by the same amount, so the
												// orbit offset is unchanged.
												if(!((cameraTarget.position.y<=0 && deltaY1>=0) ||  (cameraTarget.position.y>=maxY && deltaY1<=0)))
												{
													Vector3 targetPosition = cameraTarget.position;
													targetPosition.y = cameraTarget.position.y - deltaY1 * Time.deltaTime;
													cameraTarget.position = targetPosition;
														
													Vector3 cameraPosition = transform.position;
													cameraPosition.y = transform.position.y - deltaY1 * Time.deltaTime;
													transform.position = cameraPosition;
											}
										}
								} 
								if (Input.touchCount == 0 && afterMultiTouch)
										afterMultiTouch = false;
						}
				}
		}
}
