// The start of the Iron Egg demo: does Unity's part. It builds the scene named on the command line,
// then runs frames and turns commands on standard input into input (see the README).
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		switch (args.Length > 0 ? args[0] : "") {
			case "selector": Scenes.Selector(); break;
			case "ironegg": Scenes.IronEgg(); break;
			case "tour": Scenes.Tour(args.Skip(1).ToArray()); break;
			default:
				Console.WriteLine("usage: IronEggDemo selector|ironegg|tour [IMAGE_URL...]");
				return 1;
		}
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string rest = string.Join(" ", words.Skip(1));
			switch (words.Length > 0 ? words[0] : "") {
				case "":
					break;
				case "frames":
					// In real time, so that background work such as WWW can finish as in Unity.
					for (int i = int.Parse(words[1]); i > 0; i--) {
						Engine.Frame();
						Thread.Sleep(1000 / 60);
					}
					break;
				case "mouse":
					Engine.mouse = new Vector2(Number(words[1]), Number(words[2]));
					break;
				case "down":
					Engine.leftButton = true;
					break;
				case "up":
					Engine.leftButton = false;
					break;
				case "click":
					Engine.mouse = new Vector2(Number(words[1]), Number(words[2]));
					Engine.leftButton = true;
					Engine.Frame();
					Engine.leftButton = false;
					Engine.Frame();
					break;
				case "axis":
					Engine.axes[string.Join(" ", words.Skip(1).SkipLast(1))] = Number(words.Last());
					break;
				case "button":
					Engine.buttonsDown.Add(rest);
					break;
				case "hover":
					Engine.hovered = rest == "" ? null : GameObject.Find(rest);
					break;
				case "screen":
					Engine.guiLines.ForEach(Console.WriteLine);
					break;
				case "show":
					Show(rest);
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}
		Engine.Quit();
		return 0;
	}

	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// World position, euler angles, renderers on or off, each material's textures, the playing clip.
	static void Show(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("no object " + name);
			return;
		}
		Console.WriteLine(name + ": position " + go.transform.position + " euler " + go.transform.eulerAngles);
		foreach (Renderer r in go.GetComponents<Renderer>()) {
			Console.WriteLine("  renderer " + (r.enabled ? "on" : "off"));
			foreach (Material m in r.materials) {
				Console.WriteLine("  material " + m.name + ": _MainTex " + (m.mainTexture?.ToString() ?? "none")
					+ " scale " + m.mainTextureScale + ", _BumpMap " + (m.GetTexture("_BumpMap")?.ToString() ?? "none"));
			}
		}
		Animation animation = go.GetComponent<Animation>();
		if (animation) {
			Console.WriteLine("  animation " + (animation.playingClip ?? "stopped"));
		}
	}
}
