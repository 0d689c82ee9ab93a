/*
 * Lets the user drag on-screen handles with the mouse or a single touch to adjust curve parameters
 * on a Test4 component. A press raycasts from menuCamera, and if the hit collider carries one of
 * five tags, a drag begins and that tag is remembered. While dragging, each frame's pointer
 * movement is scaled and added to the matching field: horizontal movement for tangents, vertical
 * for angles. forceUpdate is then set. Releasing the button, or having other than one touch while
 * multi-touch is enabled, ends the drag.
 */
using System;
using UnityEngine;

[Serializable]
public class Interface : MonoBehaviour
{
    public Camera menuCamera;
    public Test4 theSweeperScript;
    /// <summary>
    /// Pointer position from the previous frame, in screen pixels.
    /// </summary>
    private Vector2 mouseLastPos;
    private Vector2 mouseDeltaPos;
    /// <summary>
    /// Tag of the handle grabbed at press; it picks which field the drag edits until release.
    /// </summary>
    private string currentTag;
    private bool touchStarted;
    private bool multiTouch;

    public void Start()
    {
        // Read once; when false, the touch-count checks below are bypassed.
        multiTouch = Input.multiTouchEnabled;
    }

    public void Update()
    {
        // With multi-touch on, any frame without exactly one touch falls to the else branch and
        // cancels the drag.
        if (Input.touchCount == 1 || !multiTouch)
        {
            if (Input.GetMouseButtonDown(0) && (Input.touchCount == 1 || !multiTouch))
            {
                Ray ray = menuCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                // The !touchStarted check keeps a new press from switching handles mid-drag.
                if (Physics.Raycast(ray, out hit) && (hit.collider.tag == "startTangent" || hit.collider.tag == "targetTangent" || hit.collider.tag == "startAngle" || hit.collider.tag == "midAngle" || hit.collider.tag == "targetAngle") && !touchStarted)
                {
                    touchStarted = true;
                    currentTag = hit.collider.tag;
                    mouseLastPos = Input.mousePosition;
                    mouseDeltaPos = Vector2.zero;
                }
            }
            
            if (touchStarted && (Input.touchCount == 1 || !multiTouch))
            {
                Vector2 mousePos = Input.mousePosition;
                // Example: pointer moving from (100,50) to (110,47) gives a delta of (10,-3).
                mouseDeltaPos = mousePos - mouseLastPos;
                mouseLastPos = mousePos;
                
                if (theSweeperScript != null)
                {
                    if (currentTag == "startTangent")
                    {
                        // Changes only when value + delta.x/5 exceeds 1 (value 0.9, delta.x 10
                        // gives 2.9). The step itself is delta.x*deltaTime, about 0.167 at 60 fps.
                        if (!(theSweeperScript.tangentCurveStart + mouseDeltaPos.x / 5f <= 1f))
                            theSweeperScript.tangentCurveStart = theSweeperScript.tangentCurveStart + mouseDeltaPos.x * Time.deltaTime;
                        theSweeperScript.forceUpdate = true;
                    }
                    else if (currentTag == "targetTangent")
                    {
                        if (!(theSweeperScript.tangentCurveTarget + mouseDeltaPos.x / 5f <= 1f))
                            theSweeperScript.tangentCurveTarget = theSweeperScript.tangentCurveTarget + mouseDeltaPos.x * Time.deltaTime;
                        theSweeperScript.forceUpdate = true;
                    }
                    else if (currentTag == "startAngle")
                    {
                        // Vertical delta of 10 at deltaTime 0.02 adds 0.6.
                        theSweeperScript.startAngle = theSweeperScript.startAngle + mouseDeltaPos.y * 3f * Time.deltaTime;
                        theSweeperScript.forceUpdate = true;
                    }
                    else if (currentTag == "midAngle")
                    {
                        theSweeperScript.midAngle = theSweeperScript.midAngle + mouseDeltaPos.y * 3f * Time.deltaTime;
                        theSweeperScript.forceUpdate = true;
                    }
                    else if (currentTag == "targetAngle")
                    {
                        theSweeperScript.endAngle = theSweeperScript.endAngle + mouseDeltaPos.y * 3f * Time.deltaTime;
                        theSweeperScript.forceUpdate = true;
                    }
                }
            }
            
            // A release ends the drag only once no touches remain.
            if (Input.GetMouseButtonUp(0) && Input.touchCount == 0)
            {
                touchStarted = false;
                mouseDeltaPos = Vector2.zero;
            }
        }
        else
        {
            touchStarted = false;
            mouseDeltaPos = Vector2.zero;
        }
    }

    public void initializeInterface(Test4 sweepScript)
    {
        // Until this is called, drags update the pointer state but edit nothing.
        theSweeperScript = sweepScript;
    }

    public void Main()
    {
    }
}
