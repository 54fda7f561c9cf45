// Stand-in for the Unity engine: the immediate-mode GUI. One pass a frame; every control adds a
// line (kind, screen rect, text or texture) to Engine.guiLines instead of drawing.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		public static GUISkin skin;
		static Vector2 _offset;
		static readonly Stack<Vector2> _groups = new Stack<Vector2>();

		internal static void BeginPass() {
			_offset = new Vector2(0, 0);
			_groups.Clear();
			Engine.guiLines.Clear();
		}

		public static void BeginGroup(Rect position) {
			_groups.Push(_offset);
			_offset = new Vector2(_offset.x + position.x, _offset.y + position.y);
		}

		public static void EndGroup() {
			_offset = _groups.Pop();
		}

		static bool Add(string kind, Rect position, string text) {
			Rect r = new Rect(position.x + _offset.x, position.y + _offset.y, position.width, position.height);
			Engine.guiLines.Add(kind + " " + r + " " + text);
			return r.Contains(Engine.mouse);
		}

		public static void Box(Rect position, string text) {
			Add("Box", position, "\"" + text + "\"");
		}

		public static void Label(Rect position, string text) {
			Add("Label", position, "\"" + text + "\"");
		}

		// True when the left button was released over it this frame.
		public static bool Button(Rect position, string text) {
			return Add("Button", position, "\"" + text + "\"") && Engine.leftReleased;
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			return Add("Button", position, "\"" + text + "\" " + style.name) && Engine.leftReleased;
		}

		public static bool Toggle(Rect position, bool value, string text) {
			return Add("Toggle", position, (value ? "[x]" : "[ ]") + " \"" + text + "\"") && Engine.leftReleased ? !value : value;
		}

		// While the left button is held over it, the value under the mouse; else the value given.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			if (Add("Slider", position, value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)) && Engine.leftButton) {
				return leftValue + (Engine.mouse.x - position.x - _offset.x) / position.width * (rightValue - leftValue);
			}
			return value;
		}

		public static void DrawTexture(Rect position, Texture image) {
			Add("Texture", position, image == null ? "null" : image.ToString());
		}
	}

	public class GUIStyle {
		public string name;
	}

	// Holds named styles.
	public class GUISkin : Object {
		readonly Dictionary<string, GUIStyle> _styles = new Dictionary<string, GUIStyle>();

		public GUISkin(params string[] styleNames) {
			foreach (string n in styleNames) {
				_styles[n] = new GUIStyle { name = n };
			}
		}

		public GUIStyle GetStyle(string styleFormat) {
			return _styles[styleFormat];
		}
	}
}
