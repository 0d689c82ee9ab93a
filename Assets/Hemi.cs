/*
 * Colors each vertex from white to blue by its local z, which Color.Lerp clamps to the range 0 to
 * 1, once at start.
 */
using UnityEngine;

public class Hemi : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Mesh mesh = (GetComponent (typeof(MeshFilter)) as MeshFilter).mesh;
	    Vector3[] verts= mesh.vertices;
	    Color32[] colors= new Color32[verts.Length];
	    for(int i=0;i<verts.Length;i++){
	        float z= verts[i].z;
	        colors[i]=Color.Lerp(Color.white,Color.blue,z);
	    }
	    mesh.colors32=colors;
	}
}
