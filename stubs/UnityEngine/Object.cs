// Stand-in for the Unity engine: objects, components and the transform tree, with no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// False for null and for destroyed objects, as in Unity.
		public static implicit operator bool(Object o) {
			return o != null && !o.destroyed;
		}

		// Clones a GameObject with copies of its components and children into the scene and wakes them.
		public static Object Instantiate(Object original) {
			// Only a GameObject is accepted, and anything else throws on the cast, while Unity's
			// Instantiate takes any Object.
			GameObject clone = ((GameObject)original).CloneTree(null);
			foreach (GameObject go in clone.Tree()) {
				foreach (Component c in go.components.ToArray()) {
					Engine.Send(c, "Awake");
				}
			}
			return clone;
		}

		/// <summary>
		/// Takes effect at once and only detaches a component; Unity defers destruction to the end
		/// of the frame and also destroys a GameObject's components and children, which here stay
		/// in the scene's object list.
		/// </summary>
		public static void Destroy(Object obj) {
			obj.destroyed = true;
			Component c = obj as Component;
			if (c != null) {
				c.gameObject.components.Remove(c);
			}
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		readonly Transform _transform;
		readonly bool _inScene;

		public GameObject(string name) : this(name, true) {
		}

		GameObject(string name, bool inScene) {
			this.name = name;
			_inScene = inScene;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			if (inScene) {
				Engine.objects.Add(this);
			}
		}

		// A prefab: kept out of the scene, its components get no messages until it is instantiated.
		public static GameObject Prefab(string name) {
			return new GameObject(name, false);
		}

		/// <summary>
		/// Matches by exact name, destroyed objects included, unlike Unity's Find, which skips
		/// inactive objects and accepts a path.
		/// </summary>
		public static GameObject Find(string name) {
			return Engine.objects.Find(go => go.name == name);
		}

		public Transform transform { get { return _transform; } }

		public T AddComponent<T>() where T : Component, new() {
			return AddComponent<T>(null);
		}

		// setup does the inspector's part: it sets the fields before Awake runs.
		public T AddComponent<T>(Action<T> setup) where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (setup != null) {
				setup(c);
			}
			if (_inScene) {
				Engine.Send(c, "Awake");
			}
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>() {
			return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
		}

		public void SendMessage(string methodName) {
			Engine.Send(new[] { this }, methodName, false, null, true);
		}

		public void SendMessage(string methodName, object value) {
			Engine.Send(new[] { this }, methodName, true, value, true);
		}

		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform child in _transform.children.ToArray()) {
				foreach (GameObject go in child.gameObject.Tree()) {
					yield return go;
				}
			}
		}

		internal GameObject CloneTree(Transform parent) {
			GameObject clone = new GameObject(parent == null ? name + "(Clone)" : name);
			clone._transform.parent = parent;
			clone._transform.localPosition = _transform.localPosition;
			clone._transform.localRotation = _transform.localRotation;
			foreach (Component c in components) {
				if (c != _transform) {
					clone.components.Add(c.CloneFor(clone));
				}
			}
			foreach (Transform child in _transform.children) {
				child.gameObject.CloneTree(clone._transform);
			}
			return clone;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			foreach (GameObject go in gameObject.Tree()) {
				found.AddRange(go.GetComponents<T>());
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value) {
			gameObject.SendMessage(methodName, value);
		}

		public void BroadcastMessage(string methodName) {
			Engine.Send(gameObject.Tree(), methodName, false, null, true);
		}

		internal Component CloneFor(GameObject owner) {
			// A shallow copy whose fields still point at the original's objects, whereas Unity's
			// Instantiate remaps references inside the copied hierarchy to the copies.
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine, null);
		}

		public void StartCoroutine(string methodName, object value) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, new[] { value }), methodName);
		}

		// Stops this component's coroutines started by that name; as in Unity, not those started
		// from an IEnumerator.
		public void StopCoroutine(string methodName) {
			Engine.StopCoroutine(this, methodName);
		}
	}

	public enum Space { World, Self }

	// A parent/child tree without scale.
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;

		// Keeps the world position and rotation, as Unity does.
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null) {
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) {
			Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
			rotation = relativeTo == Space.World ? q * rotation : rotation * q;
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			return Quaternion.Inverse(rotation) * (point - position);
		}
	}
}
