// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal virtual bool gone { get { return destroyed; } }

		public static Object Instantiate (Object original)
		{
			return Host.Copy (original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Copy (original, true, position, rotation);
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (obj != null)
				Host.doomed.Add (obj);
		}

		/// <summary>
		/// A destroyed object equals null.
		/// </summary>
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.gone, bNull = (object)b == null || b.gone;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object exists)
		{
			return exists != null;
		}

		public override bool Equals (object other)
		{
			return base.Equals (other);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool activeSelf = true;
		internal bool inScene;
		internal readonly List<Component> components = new List<Component> ();
		readonly Transform ownTransform;

		/// <summary>
		/// Joins the current scene, or the asset the host is building.
		/// </summary>
		public GameObject (string name)
		{
			this.name = name;
			ownTransform = new Transform ();
			attach (ownTransform);
			Host.Join (this);
		}

		public Transform transform { get { return ownTransform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		internal bool activeInHierarchy {
			get { return activeSelf && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}

		internal void attach (Component component)
		{
			component.owner = this;
			components.Add (component);
		}

		/// <summary>
		/// Only stores the flag here; Unity also calls OnEnable or OnDisable on the object's
		/// enabled scripts when this changes whether the object is active in the hierarchy.
		/// </summary>
		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			attach (component);
			if (inScene)
				Host.Call (component, "Awake");
			return component;
		}

		/// <summary>
		/// Calls the named method, whatever its access, on each script of this object.
		/// </summary>
		public void SendMessage (string methodName)
		{
			foreach (Component c in components.ToArray ())
				Host.Call (c, methodName);
		}

		public static GameObject Find (string name)
		{
			return Host.Find (g => g.name == name);
		}

		/// <summary>
		/// Compares tags as plain strings with no check that the tag is defined; Unity throws for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Host.Find (g => g.tag == tag);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		internal override bool gone { get { return destroyed || owner.gone; } }

		public T GetComponent<T> () where T : Component
		{
			return owner.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so turning it off or on calls nothing; in Unity it is a property,
		/// and changing it calls OnDisable or OnEnable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// Runs the body at once up to its first yield; the host goes on with it each frame.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			Host.StartCoroutine (this, routine);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		internal Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		/// <summary>
		/// Setting the parent keeps the world pose.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				attachTo (value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3 (s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		internal void attachTo (Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		/// <summary>
		/// Matches only the name of a direct child; Unity also takes a path with slashes that
		/// reaches through grandchildren.
		/// </summary>
		public Transform FindChild (string name)
		{
			return children.Find (c => c.name == name);
		}

		public void Translate (Vector3 translation)
		{
			position += rotation * translation;
		}

		public void Rotate (Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler (eulerAngles);
		}

		Vector3 TransformPoint (Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale (localScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint (p);
		}

		Vector3 InverseTransformPoint (Vector3 point)
		{
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint (point);
			p = Quaternion.Inverse (localRotation) * (p - localPosition);
			return new Vector3 (p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}
	}
}
