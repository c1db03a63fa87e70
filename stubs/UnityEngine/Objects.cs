// Plain stand-in for the Unity engine, which is not rebuilt: objects, components and the transform
// hierarchy as the game's scripts use them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Copies the whole hierarchy into the scene, not yet started.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be copied here, because the argument is cast to one; Unity's
			// Instantiate also accepts a component and returns the copy's matching component.
			GameObject copy = Engine.Copy((GameObject)original, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		/// <summary>
		/// Done at the end of the frame in which t seconds have passed.
		/// </summary>
		public static void Destroy(Object obj, float t) {
			if (obj != null) Engine.Destroy(obj, Time.time + t);
		}

		/// <summary>
		/// A destroyed object equals null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object obj) { return obj != null; }

		public override bool Equals(object other) { return base.Equals(other); }

		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>
		/// Runs the routine at once up to its first yield, then on from the frame loop.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

		public void StartCoroutine(string methodName, object value) { Engine.StartCoroutine(this, methodName, value); }

		public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components)
				if (component is T found) return found;
			return null;
		}

		/// <summary>
		/// Itself first, then its children in order, depth first.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponent<T>();
			for (int i = 0; (object)found == null && i < transform.children.Count; i++)
				found = transform.children[i].gameObject.GetComponentInChildren<T>();
			return found;
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, new object[0]); }

		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, new object[] { value }); }

		/// <summary>
		/// Scene objects only, in the order they were made.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.objects.Find(o => o.tag == tag);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.FindAll(o => o.tag == tag).ToArray();
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return parentTransform; } }

		/// <summary>
		/// Keeps the local values.
		/// </summary>
		public void SetParent(Transform newParent) {
			// Unity's one-argument SetParent keeps the world position, but here the child moves
			// with its new parent.
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.ToLocal(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		Vector3 ToWorld(Vector3 point) {
			point = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? point : parentTransform.ToWorld(point);
		}

		Vector3 ToLocal(Vector3 point) {
			if (parentTransform != null) point = parentTransform.ToLocal(point);
			return Vector3.Scale(new Vector3(1 / localScale.x, 1 / localScale.y, 1 / localScale.z), Quaternion.Inverse(localRotation) * (point - localPosition));
		}

		public Transform Find(string childName) {
			return children.Find(child => child.gameObject.name == childName);
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
	}
}
