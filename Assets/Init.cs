using UnityEngine;

public class Init : MonoBehaviour
{
		public GameObject sweepModel;
		public GameObject helperColl;
		public PhysicMaterial collMat;
	
		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
		}
	
		/// <summary>
		/// The collider must exist before its material is set. Each call adds another MeshCollider,
		/// then hides helperColl.
		/// </summary>
		public void initialize ()
		{
				sweepModel.AddComponent (typeof(MeshCollider));
				sweepModel.transform.collider.material = collMat;
				(sweepModel.GetComponent (typeof(MeshCollider)) as MeshCollider).smoothSphereCollisions = true;
				helperColl.active = false;
		}
}
