// Stand-in for the Unity engine: the scene and its frame loop, input set by the host, time, screen,
// logging and attributes. The host (the example or a test) builds a scene, sets input and runs
// frames; scripts see only Unity's own members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI { }
namespace UnityEngine.Serialization { }
namespace UnityEngine.Events { }

namespace UnityEngine {
	public static class Engine {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator iterator;
			public string name;
			public int frame;
			public float resumeAt;
			public WWW www;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> _routines = new List<Routine>();
		internal static int frameCount;

		// Input as the host sets it: the mouse in GUI coordinates (y down), the left button, the
		// object under the mouse, and buttons and axes for the next frame only.
		public static Vector2 mouse;
		public static bool leftButton;
		public static GameObject hovered;
		public static readonly HashSet<string> buttonsDown = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		// What the last GUI pass drew.
		public static readonly List<string> guiLines = new List<string>();

		internal static bool leftReleased;
		static bool _leftWasDown;
		static GameObject _lastHovered, _pressedOn;

		public static void NewScene() {
			objects.Clear();
			_routines.Clear();
			frameCount = 0;
			mouse = new Vector2(0, 0);
			leftButton = _leftWasDown = leftReleased = false;
			hovered = _lastHovered = _pressedOn = null;
			buttonsDown.Clear();
			axes.Clear();
			guiLines.Clear();
			GUI.skin = null;
		}

		public static void Frame() {
			frameCount++;
			bool pressed = leftButton && !_leftWasDown;
			leftReleased = !leftButton && _leftWasDown;
			_leftWasDown = leftButton;
			if (hovered != _lastHovered) {
				Notify(_lastHovered, "OnMouseExit");
				Notify(hovered, "OnMouseEnter");
				_lastHovered = hovered;
			}
			if (pressed) {
				_pressedOn = hovered;
				Notify(hovered, "OnMouseDown");
			}
			if (leftReleased) {
				Notify(_pressedOn, "OnMouseUp");
				_pressedOn = null;
			}
			MonoBehaviour[] behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours) {
				if (!b.started && b) {
					b.started = true;
					Send(b, "Start");
				}
			}
			Each(behaviours, "Update");
			foreach (Routine r in _routines.ToArray()) {
				if (_routines.Contains(r) && frameCount >= r.frame && Time.time >= r.resumeAt - 1e-4f && (r.www == null || r.www.isDone) && !Step(r)) {
					_routines.Remove(r);
				}
			}
			Each(Behaviours(), "LateUpdate");
			foreach (GameObject go in objects.ToArray()) {
				foreach (Animation a in go.GetComponents<Animation>()) {
					a.Advance(Time.deltaTime);
				}
			}
			GUI.BeginPass();
			Each(Behaviours(), "OnGUI");
			buttonsDown.Clear();
			axes.Clear();
		}

		public static void Quit() {
			foreach (MonoBehaviour b in Behaviours()) {
				Send(b, "OnApplicationQuit");
			}
		}

		static MonoBehaviour[] Behaviours() {
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray()) {
				all.AddRange(go.GetComponents<MonoBehaviour>());
			}
			return all.ToArray();
		}

		static void Each(MonoBehaviour[] behaviours, string message) {
			foreach (MonoBehaviour b in behaviours) {
				if (b.started && b) {
					Send(b, message);
				}
			}
		}

		static void Notify(GameObject go, string message) {
			if (go) {
				Send(new[] { go }, message, false, null, false);
			}
		}

		internal static void Send(Component c, string message) {
			Invoke(c, message, false, null);
		}

		// Calls the method on every script of the objects; an error line when none has it and one is required.
		internal static void Send(IEnumerable<GameObject> targets, string message, bool hasArg, object arg, bool requireReceiver) {
			bool received = false;
			foreach (GameObject go in targets) {
				foreach (Component c in go.components.ToArray()) {
					received |= c && Invoke(c, message, hasArg, arg);
				}
			}
			if (!received && requireReceiver) {
				Debug.LogError("SendMessage " + message + " has no receiver!");
			}
		}

		// Finds the method by name on the script's type and its base types, private ones included.
		static bool Invoke(Component c, string message, bool hasArg, object arg) {
			if (!(c is MonoBehaviour)) {
				return false;
			}
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != message || ps.Length > 1 || (ps.Length == 1 && !(hasArg && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))))) {
						continue;
					}
					try {
						m.Invoke(c, ps.Length == 1 ? new[] { arg } : null);
					} catch (TargetInvocationException e) {
						LogException(e.InnerException);
					}
					return true;
				}
			}
			return false;
		}

		static void LogException(Exception e) {
			Debug.LogError(e.GetType().Name + ": " + e.Message);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator iterator, string name) {
			Routine r = new Routine { owner = owner, iterator = iterator, name = name };
			if (Step(r)) {
				_routines.Add(r);
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, string methodName) {
			_routines.RemoveAll(r => r.owner == owner && r.name == methodName);
		}

		// Runs to the next yield and sets when to resume: null or 0 next frame, WaitForSeconds
		// after that much game time, a WWW once it is done.
		static bool Step(Routine r) {
			try {
				if (!r.owner || !r.iterator.MoveNext()) {
					return false;
				}
			} catch (Exception e) {
				LogException(e);
				return false;
			}
			WaitForSeconds wait = r.iterator.Current as WaitForSeconds;
			r.frame = frameCount + 1;
			r.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
			r.www = r.iterator.Current as WWW;
			return true;
		}
	}

	public static class Time {
		public static float deltaTime { get { return 1f / 60; } }
		public static float time { get { return Engine.frameCount / 60f; } }
	}

	public static class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Application {
		public static int targetFrameRate;

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Input {
		// y upward, as in Unity.
		public static Vector3 mousePosition { get { return new Vector3(Engine.mouse.x, Screen.height - Engine.mouse.y, 0); } }

		public static bool GetMouseButton(int button) {
			return button == 0 && Engine.leftButton;
		}

		public static bool GetButtonDown(string buttonName) {
			return Engine.buttonsDown.Contains(buttonName);
		}

		public static float GetAxis(string axisName) {
			float value;
			Engine.axes.TryGetValue(axisName, out value);
			return value;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public class UnityException : Exception {
		public UnityException(string message) : base(message) {
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type requiredComponent) {
		}
	}

	public class ExecuteInEditMode : Attribute {
	}
}
