// Stand-in for the Unity engine: textures, materials, renderers, animations, cameras and WWW.
// Nothing is drawn: textures keep their pixels, renderers their on/off state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine {
	public enum TextureFormat { ARGB32, RGB24 }

	public enum FilterMode { Point, Bilinear }

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }

		public override string ToString() {
			return name + " " + width + "x" + height;
		}
	}

	// Pixels row by row, row 0 at the bottom.
	public class Texture2D : Texture {
		Color[] _pixels;
		public FilterMode filterMode;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) {
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			Resize(width, height);
		}

		public void Resize(int width, int height) {
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}

		public void SetPixels(Color[] colors) {
			SetPixels(0, 0, width, height, colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			for (int j = 0; j < blockHeight; j++) {
				Array.Copy(colors, j * blockWidth, _pixels, (y + j) * width + x, blockWidth);
			}
		}

		public Color GetPixel(int x, int y) {
			return _pixels[y * width + x];
		}

		public void Apply() {
		}

		// The mean brightness, so a printed texture shows when its pixels change.
		public override string ToString() {
			double sum = 0;
			foreach (Color c in _pixels) {
				sum += (c.r + c.g + c.b) / 3;
			}
			return base.ToString() + " mean " + (sum / Math.Max(1, _pixels.Length)).ToString("0.###", CultureInfo.InvariantCulture);
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material(string name) {
			this.name = name;
		}

		public Texture mainTexture {
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTexture(string propertyName, Texture texture) {
			_textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName) {
			Texture t;
			_textures.TryGetValue(propertyName, out t);
			return t;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] materials = new Material[0];

		public Material material {
			get { return materials[0]; }
		}
	}

	public class Camera : Component {
		// The scene's first camera.
		public static Camera mainCamera {
			get {
				foreach (GameObject go in Engine.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c) {
						return c;
					}
				}
				return null;
			}
		}
	}

	public enum PlayMode { StopSameLayer, StopAll }

	// Named clips, each with a length, looping or not, and events that send a method to the object.
	public class Animation : Component {
		class Clip {
			public string name;
			public float length;
			public bool loop;
			public (float time, string method)[] events;
		}

		readonly List<Clip> _clips = new List<Clip>();
		Clip _playing;
		float _time;

		// The first clip added is the default one.
		public void AddClip(string name, float length, bool loop, params (float time, string method)[] events) {
			_clips.Add(new Clip { name = name, length = length, loop = loop, events = events });
		}

		public string playingClip { get { return _playing == null ? null : _playing.name; } }

		public bool Play() {
			return Play(PlayMode.StopSameLayer);
		}

		// Plays the default clip from its start.
		public bool Play(PlayMode mode) {
			_playing = _clips.Count > 0 ? _clips[0] : null;
			_time = 0;
			return _playing != null;
		}

		public void Stop() {
			_playing = null;
			_time = 0;
		}

		public bool IsPlaying(string name) {
			return _playing != null && _playing.name == name;
		}

		public void CrossFade(string animation) {
			Clip c = _clips.Find(clip => clip.name == animation);
			if (c != _playing) {
				_playing = c;
				_time = 0;
			}
		}

		// Moves the playing clip on and sends the events whose time it passes.
		internal void Advance(float deltaTime) {
			Clip c = _playing;
			if (c == null) {
				return;
			}
			float from = _time;
			float to = _time + deltaTime;
			bool ended = to >= c.length;
			_time = ended && c.loop ? to - c.length : to;
			if (ended && !c.loop) {
				Stop();
			}
			foreach (var e in c.events) {
				if (e.time >= from && (e.time < to || (ended && e.time <= c.length)) || (ended && c.loop && e.time < _time)) {
					Engine.Send(new[] { gameObject }, e.method, false, null, true);
				}
			}
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	// Fetches file:// and http:// addresses in the background; images decode with StbImageSharp.
	public class WWW : IDisposable {
		Task<byte[]> _fetch;

		public WWW(string url) {
			_fetch = url.StartsWith("file://")
				? Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath))
				: new HttpClient().GetByteArrayAsync(url);
		}

		public bool isDone { get { return _fetch.IsCompleted; } }

		// null unless the fetch failed.
		public string error { get { return _fetch.IsFaulted ? _fetch.Exception.InnerException.Message : null; } }

		public Texture2D texture {
			get {
				Texture2D t = new Texture2D(2, 2);
				LoadImageIntoTexture(t);
				return t;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex) {
			if (error != null) {
				// Unity puts a small question-mark image in place of what did not load; here a blank one.
				tex.Resize(8, 8);
				tex.SetPixels(new Color[64]);
				return;
			}
			ImageResult image = ImageResult.FromMemory(_fetch.GetAwaiter().GetResult(), ColorComponents.RedGreenBlueAlpha);
			Color[] colors = new Color[image.Width * image.Height];
			for (int i = 0; i < colors.Length; i++) {
				// stb gives the top row first; Unity keeps the bottom row first.
				int src = ((image.Height - 1 - i / image.Width) * image.Width + i % image.Width) * 4;
				colors[i] = new Color(image.Data[src] / 255f, image.Data[src + 1] / 255f, image.Data[src + 2] / 255f, image.Data[src + 3] / 255f);
			}
			tex.Resize(image.Width, image.Height);
			tex.SetPixels(colors);
		}

		// Lets go of the downloaded data.
		public void Dispose() {
			_fetch = null;
		}
	}
}
