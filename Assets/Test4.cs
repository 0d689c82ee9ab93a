/*
 * Bends a copy of a prefab mesh along a cubic Hermite curve running from the start transform to
 * the target transform. Start caches the prefab's vertices and allocates steps+1 Section4 frames.
 * While forceUpdate is set, Update fills each frame in turn: position, forward direction, a
 * carried-along up vector, then an eased twist. It then moves each vertex onto its nearest frame
 * and writes the result into this object's mesh and collider.
 */
using UnityEngine;

public class Test4 : MonoBehaviour
{ 
    private Mesh testMesh;
    private Mesh currentMesh;
    public GameObject pre;
    private Mesh newMesh;
    private Vector3 tempPos;
    public Transform start;
    public Transform target;
    public float steps;
    private Section4[] pathPoints;
    private GameObject pointObj;
    private float prefabLength;
    private float incr;
    private GameObject newGameObject;
    public float tangentCurveStart;
    public float tangentCurveTarget;
    public GameObject[] temp1;
    /// <summary>
    /// Twist in degrees about the forward axis at the first, middle and last path points.
    /// </summary>
    public float startAngle;
    public float midAngle;
    public float endAngle;

    public bool forceUpdate;
    
    void Start()
    {
                
        pointObj = GameObject.Find("pointCube");
        
        
        newGameObject = GameObject.Find("GO");
        
        tempPos = new Vector3(-10, -10, -10);
        currentMesh = GetComponent<MeshFilter>().mesh;
        prefabLength = 2.0f;
        // Height of one segment along the prefab's y axis; steps 10 gives 0.2 over the 2-unit
        // prefab.
        incr = prefabLength / steps;
        
        
        pathPoints = new Section4[(int)(steps+1)];
        
                
        for (int i = 0; i < steps + 1; i++)
            pathPoints[i] = new Section4();

        transform.rotation = start.rotation;
        transform.position = start.position;

        // The clone only supplies its mesh, kept as the undeformed source for every rebuild, and
        // is then destroyed.
        GameObject testPrefab = (GameObject)Instantiate(pre, tempPos, Quaternion.identity);
        newMesh = testPrefab.GetComponent<MeshFilter>().mesh;
        Destroy(testPrefab); 
        
    }

    // Update is called once per frame
    void Update()
    {
        if (forceUpdate && target != null)
        {
            
            transform.rotation = start.rotation;
            transform.position = start.position;

            for (int i = 0; i < steps + 1; i++)
            {
                pathPoints[i].point = CalcPoint(i);

                // End frames take their axes from the start and target transforms, with the
                // transform's up axis used as the curve direction.
                if (i == 0)
                {
                    pathPoints[i].forwardDirection = transform.InverseTransformDirection(start.up);
                    pathPoints[i].upSideDirection = transform.InverseTransformDirection(start.forward);
                }

                if (i == steps)
                {
                    pathPoints[i].forwardDirection = transform.InverseTransformDirection(target.up);
                    pathPoints[i].upSideDirection = transform.InverseTransformDirection(target.forward);
                }

                
            }
            Vector3 aPointVec, bPointVec, finalPointVec;

            // Interior points face along the average of the incoming and outgoing segments;
            // (0,1,0) and (1,1,0) give (0.5,1,0).
            for (int i = 1; i < steps; i++)
            {
                aPointVec = pathPoints[i].point - pathPoints[(i - 1)].point;

                if (i == steps)
                    bPointVec = pathPoints[i].forwardDirection;
                else
                    bPointVec = (pathPoints[(i + 1)].point - pathPoints[i].point);

                finalPointVec = Vector3.Lerp(aPointVec, bPointVec, 0.5f);
                pathPoints[i].forwardDirection = transform.InverseTransformDirection(finalPointVec);
            }
            Quaternion turn;

            // Each up-side vector is carried from the previous frame by the smallest rotation
            // between their forward directions, which avoids flips; for the last point this
            // replaces the value set from target.forward.
            for (int i = 1; i < steps + 1; i++)
            {
                turn = Quaternion.FromToRotation(pathPoints[(i - 1)].forwardDirection, pathPoints[i].forwardDirection);
                 pathPoints[i].upSideDirection = turn * pathPoints[(i - 1)].upSideDirection;

            }

            float twistAngle;
            Quaternion twist;
            for (int i = 0; i < steps+1; i++)
            {
                twistAngle = GetInterpolated(i);

                twist = Quaternion.AngleAxis(twistAngle, pathPoints[i].forwardDirection);

                pathPoints[i].upSideDirection = twist * pathPoints[i].upSideDirection;
            }

            for (int i = 0; i < steps + 1; i++)
            {
                // Local z maps onto the up-side vector and local y toward forward, so the prefab's
                // height runs along the path.
                pathPoints[i].currentRotation = Quaternion.LookRotation(pathPoints[i].upSideDirection, pathPoints[i].forwardDirection);
                
            }


            Vector3[] finalVec = newMesh.vertices;

            for (int i = 0; i < finalVec.Length; i++)
            {
                // Snaps each vertex to the nearest path point by height; with incr 0.2, y 0.53
                // gives 2.65, which rounds to index 3.
                int index = (int)Mathf.Round(finalVec[i].y / incr);
                Vector3 origPoint = finalVec[i];
                origPoint.y = 0.0f;

                finalVec[i] = pathPoints[index].currentRotation * origPoint;
                // Path points are in world space, so they are converted into the local space that
                // the vertices use.
                finalVec[i] = finalVec[i] + transform.InverseTransformPoint(pathPoints[index].point);

            }



            currentMesh.vertices = finalVec;
            currentMesh.RecalculateNormals();
            currentMesh.RecalculateBounds();

            // Clearing sharedMesh before reassigning it makes the collider pick up the changed
            // vertices.
            if (((MeshCollider)GetComponent(typeof(MeshCollider))) != null)
                ((MeshCollider)GetComponent(typeof(MeshCollider))).sharedMesh = null;

            if (((MeshCollider)GetComponent(typeof(MeshCollider))) != null)
                ((MeshCollider)GetComponent(typeof(MeshCollider))).sharedMesh = currentMesh;

            forceUpdate = false;
        }
        
    }

    /// <summary>
    /// Hermite point at t = num/steps: h1 and h2 blend the two positions, and h3 and h4 weight the
    /// tangents. At t 0.5 these are 0.5, 0.5, 0.125 and -0.125. At t 0 and t 1 the result is
    /// exactly start or target.
    /// </summary>
    public Vector3 CalcPoint(int num)
    {
        Vector3 a = start.position;
        Vector3 d = target.position;
        
        Vector3 b, c, final;

        b = start.transform.up * tangentCurveStart;
        c = target.transform.up * tangentCurveTarget;
        
        float t = num / steps;
        
        float h1 = (2 * Mathf.Pow(t, 3) - 3 * Mathf.Pow(t, 2) + 1);
        float h2 = (-2 * Mathf.Pow(t, 3) + 3 * Mathf.Pow(t, 2));

        float h3 = (Mathf.Pow(t, 3) - 2 * Mathf.Pow(t, 2) + t);
        float h4 = (Mathf.Pow(t, 3) - Mathf.Pow(t, 2));

        final = h1 * a + h2 * d + h3 * b + h4 * c;

        return final;        
    }

    /// <summary>
    /// Splits point indices at remain. With steps 10, remain is 5: indices 0–4 ease from startAngle
    /// toward midAngle, index 5 is midAngle, and 6–10 use t = (a-5)/5 to reach endAngle.
    /// </summary>
    public float GetInterpolated(float a)
    {
        float t;
        float final;
        float remain = Mathf.Ceil((steps+1)/2)-1;

        if (a < remain)
        {
                t = a / remain;

                final = startAngle * (2 * Mathf.Pow(t, 3) - 3 * Mathf.Pow(t, 2) + 1);
                final += midAngle * (-2 * Mathf.Pow(t, 3) + 3 * Mathf.Pow(t, 2));

                return final;
        }
        else if (a == remain)
        {
            final = midAngle;
            return final;
        }
        else
        {
            t = (a - remain) / ((steps + 1 - remain)-1);

            final = midAngle * (2 * Mathf.Pow(t, 3) - 3 * Mathf.Pow(t, 2) + 1);
            final += endAngle * (-2 * Mathf.Pow(t, 3) + 3 * Mathf.Pow(t, 2));

            return final;
        }
        
    }
}
