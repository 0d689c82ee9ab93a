/*
 * Dragging the mouse over this object's collider moves the camera along its forward axis. The
 * horizontal offset from the press point is capped at ±10 pixels. Forward moves only happen beyond
 * 6 units from the target and backward moves only within 20, so the camera stays roughly 6–20
 * units away.
 */
using UnityEngine;

public class ZoomController : MonoBehaviour {

    Vector3 startPos;
    Vector3 deltaPos;
    public Camera mainCam;
    public Transform cameraTarget;

    void Start()
    {
        deltaPos = new Vector3(0,0,0);
    }

    void Update()
    {
        
    }

    void OnMouseDown()
    {
        startPos = Input.mousePosition;
        
    }
    
    void OnMouseDrag()
    {


        Vector3 curPos = Input.mousePosition;
        
        deltaPos = (curPos - startPos);
        
        deltaPos.x = Mathf.Clamp(deltaPos.x, -10f, 10f);

        float tempDist = Vector3.Distance(cameraTarget.position, mainCam.transform.position);

        if (((tempDist > 6) && ((deltaPos.x >= 0))) || ((tempDist < 20) && ((deltaPos.x <= 0))))
        {
                mainCam.transform.Translate(mainCam.transform.forward * deltaPos.x * Time.deltaTime, Space.World);
        }
        
     }


    void OnMouseUp()
    {
        deltaPos = Vector3.zero;

    }

    
}
