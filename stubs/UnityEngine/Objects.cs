// Stand-in for the game engine's scene objects (UnityEngine): objects, game objects, components,
// transforms and the components the scripts use. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }

		/// <summary>A destroyed object compares equal to null, as the engine's do.</summary>
		public static bool operator == (Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode () { return base.GetHashCode (); }
		/// <summary>
		/// ToString gives only the name in this stub, while Unity appends the type in parentheses.
		/// </summary>
		public override string ToString () { return name; }

		/// <summary>
		/// Only a GameObject can be cloned here, since any other object fails the cast, while Unity
		/// also clones a component's whole game object and returns the copy of that component.
		/// </summary>
		public static Object Instantiate (Object original) { return PlayerLoop.Clone ((GameObject)original); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = PlayerLoop.Clone ((GameObject)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		/// <summary>Takes the object out of the scene (or the component off its object).</summary>
		public static void Destroy (Object obj)
		{
			if (!obj)
				return;
			// Destruction takes effect at once in this stub. Unity delays it until after the
			// current Update loop and refuses to destroy a Transform, which here takes its whole
			// game object down.
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if (!ReferenceEquals (go, null) || obj is Transform) {
				go = go ?? ((Transform)obj).gameObject;
				go.destroyed = true;
				if (go.transform.parent != null)
					go.transform.parent.children.Remove (go.transform);
				PlayerLoop.Remove (go);
			} else if (obj is Component)
				((Component)obj).gameObject.components.Remove ((Component)obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		bool _active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name)
		{
			this.name = name;
			Transform t = new Transform ();
			t.gameObject = this;
			components.Add (t);
			PlayerLoop.scene.Add (this);
		}

		public GameObject () : this ("New Game Object") { }

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive (value); } }

		public void SetActive (bool value)
		{
			_active = value;
			// Only Awake is sent on activation here, while Unity also calls OnEnable and, on
			// deactivation, OnDisable.
			if (value)
				PlayerLoop.Wake (this);
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c))
					return c;
			return null;
		}

		public Component GetComponent (string type)
		{
			foreach (Component c in components)
				if (c.GetType ().Name == type)
					return c;
			return null;
		}

		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof(T)); }

		/// <summary>Depth first over this object and its children, active objects only.</summary>
		public Component GetComponentInChildren (Type type)
		{
			if (!activeInHierarchy)
				return null;
			Component c = GetComponent (type);
			if (c != null)
				return c;
			foreach (Transform child in transform) {
				c = child.gameObject.GetComponentInChildren (type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T> () where T : Component { return (T)GetComponentInChildren (typeof(T)); }

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			PlayerLoop.Wake (this);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public void SendMessage (string methodName, object value = null)
		{
			// A message that no component handles is dropped silently here, whereas Unity's
			// default options log an error for a missing receiver.
			foreach (Component c in components.ToArray ())
				PlayerLoop.Send (c, methodName, value == null ? new object[0] : new object[] { value });
		}

		/// <summary>The first active object of the scene with this name, or null.</summary>
		public static GameObject Find (string name)
		{
			// Only exact names are matched here, while Unity also treats a name containing '/' as
			// a path through the hierarchy.
			foreach (GameObject go in PlayerLoop.scene)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// An undefined tag gives an empty array in this stub, where Unity throws.
			return PlayerLoop.scene.FindAll (go => go.tag == tag && go.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Component GetComponent (Type type) { return gameObject.GetComponent (type); }
		public Component GetComponent (string type) { return gameObject.GetComponent (type); }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public Component GetComponentInChildren (Type type) { return gameObject.GetComponentInChildren (type); }
		public T GetComponentInChildren<T> () where T : Component { return gameObject.GetComponentInChildren<T> (); }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }
		internal Component ShallowCopy () { return (Component)MemberwiseClone (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			PlayerLoop.StartCoroutine (this, routine);
			return new Coroutine ();
		}

		public Coroutine StartCoroutine_Auto (IEnumerator routine) { return StartCoroutine (routine); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null)
					_parent.children.Remove (this);
				_parent = value;
				if (value != null)
					value.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children [i]; }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale (_parent.lossyScale, localScale); } }

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint (localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (local.x / s.x, local.y / s.y, local.z / s.z);
		}

		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse (rotation) * d; }

		public void Rotate (Vector3 eulers) { Rotate (eulers, Space.Self); }

		public void Rotate (Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				localRotation = localRotation * Quaternion.Euler (eulers);
			else
				rotation = Quaternion.Euler (eulers) * rotation;
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt (Transform target) { rotation = Quaternion.LookRotation (target.position - position, Vector3.up); }

		public void Translate (Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.World ? translation : rotation * translation);
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// No physics runs in this stub, so velocity never moves the object.
		/// </summary>
		public Vector3 velocity;
		bool sleeping;
		public bool IsSleeping () { return sleeping; }
		public void Sleep () { sleeping = true; }
		public void WakeUp () { sleeping = false; }
	}

	public class PhysicMaterial : Object
	{
	}

	public class Material : Object
	{
		public Material (string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		public Color32[] colors32;
		public int[] triangles;
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone (); } set { _vertices = (Vector3[])value.Clone (); } }
		/// <summary>Nothing is rendered, so there are no normals or bounds to keep.</summary>
		public void RecalculateNormals () { }
		public void RecalculateBounds () { }
		internal Mesh Copy () { Mesh m = (Mesh)MemberwiseClone (); m.name = name + " Instance"; return m; }
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		MeshFilter meshOwner;
		public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; meshOwner = null; } }

		/// <summary>This filter's own copy of the shared mesh, made on first use.</summary>
		public Mesh mesh {
			get {
				if (meshOwner != this && _mesh != null) {
					_mesh = _mesh.Copy ();
					meshOwner = this;
				}
				return _mesh;
			}
			set { _mesh = value; meshOwner = this; }
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying;
		public void Play () { isPlaying = true; }
	}

	public class Collider : Component
	{
		public PhysicMaterial material;
		public bool isTrigger;

		/// <summary>The collider's world box: a unit box scaled by the transform, unless a subclass says otherwise.</summary>
		internal virtual void Box (out Vector3 min, out Vector3 max)
		{
			Vector3 half = transform.lossyScale * 0.5f;
			min = transform.position - half;
			max = transform.position + half;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void Box (out Vector3 min, out Vector3 max)
		{
			Vector3 half = Vector3.Scale (transform.lossyScale, size) * 0.5f;
			Vector3 c = transform.TransformPoint (center);
			min = c - half;
			max = c + half;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool smoothSphereCollisions;

		internal override void Box (out Vector3 min, out Vector3 max)
		{
			Vector3[] v = sharedMesh == null ? new Vector3[0] : sharedMesh.vertices;
			if (v.Length == 0) {
				base.Box (out min, out max);
				return;
			}
			min = max = transform.TransformPoint (v [0]);
			foreach (Vector3 p in v) {
				Vector3 w = transform.TransformPoint (p);
				for (int i = 0; i < 3; i++) {
					min [i] = Mathf.Min (min [i], w [i]);
					max [i] = Mathf.Max (max [i], w [i]);
				}
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public ContactPoint (Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
	}

	public class Collision
	{
		public ContactPoint[] contacts;
		public Collision (ContactPoint[] contacts) { this.contacts = contacts; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>
		/// This overload tests every layer in this stub, while Unity's default mask leaves out the
		/// Ignore Raycast layer.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hit) { return Raycast (ray, out hit, float.PositiveInfinity, -1); }

		/// <summary>The nearest active collider, on a layer in layerMask, whose box the ray meets within distance.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default(RaycastHit);
			float best = distance;
			foreach (GameObject go in PlayerLoop.scene.ToArray ()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Component c in go.components.ToArray ()) {
					Collider col = c as Collider;
					if (col == null)
						continue;
					Vector3 min, max;
					col.Box (out min, out max);
					float tNear = 0f, tFar = best;
					bool meets = true;
					for (int i = 0; i < 3 && meets; i++) {
						if (Mathf.Abs (ray.direction [i]) < 1e-8f) {
							meets = ray.origin [i] >= min [i] && ray.origin [i] <= max [i];
							continue;
						}
						float t1 = (min [i] - ray.origin [i]) / ray.direction [i];
						float t2 = (max [i] - ray.origin [i]) / ray.direction [i];
						tNear = Mathf.Max (tNear, Mathf.Min (t1, t2));
						tFar = Mathf.Min (tFar, Mathf.Max (t1, t2));
						meets = tNear <= tFar;
					}
					// A ray starting inside a collider's box hits it at distance 0 here, whereas
					// Unity does not report colliders that contain the ray's origin. Every shape
					// is also reduced to an axis-aligned box.
					if (meets && tNear <= best) {
						best = tNear;
						hit.collider = col;
						hit.distance = tNear;
						hit.point = ray.origin + ray.direction * tNear;
					}
				}
			}
			return hit.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float depth;

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag ("MainCamera")) {
					// Unity returns the first enabled camera with this tag, but this stub skips
					// the enabled check.
					Camera c = go.GetComponent<Camera> ();
					if (c != null)
						return c;
				}
				return null;
			}
		}

		float Tan { get { return Mathf.Sin (fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos (fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay (Vector3 p)
		{
			Vector3 local = new Vector3 ((2f * p.x / Screen.width - 1f) * Tan * Aspect, (2f * p.y / Screen.height - 1f) * Tan, 1f);
			return new Ray (transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 local = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			return new Vector3 ((local.x / local.z / (Tan * Aspect) + 1f) * Screen.width / 2f, (local.y / local.z / Tan + 1f) * Screen.height / 2f, local.z);
		}
	}
}
