using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// The scripts keep static state (Messenger's table, the active Webcam, the plugin).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh scene in the repository's root, with the plugin's default files and
// Debug's lines caught in log.
public abstract class SceneTest {
	// The plugin reads its variables from the native environment.
	[DllImport("libc.so.6")] static extern int setenv(string name, string value, int overwrite);
	[DllImport("libc.so.6")] static extern int unsetenv(string name);

	protected readonly StringWriter log = new StringWriter();

	static SceneTest() {
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "data/patt.egg"))) {
			dir = Path.GetDirectoryName(dir);
		}
		Directory.SetCurrentDirectory(dir);
	}

	protected SceneTest() {
		unsetenv("UNITYMIXAR_CAMERAS");
		unsetenv("UNITYMIXAR_MARKERS");
		// Releasing makes the next Webcam call read the cameras file again.
		new Webcam(0, 0).releaseWebcam();
		Engine.NewScene();
		MessengerInternal.eventTable.Clear();
		Console.SetOut(log);
	}

	// Writes the file in a fresh folder and points the plugin's variable at it.
	protected static string UseFile(string variable, string name, string text) {
		string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, name);
		File.WriteAllText(path, text);
		setenv(variable, path, 1);
		return path;
	}

	protected static void Frames(int n) {
		for (int i = 0; i < n; i++) {
			Engine.Frame();
		}
	}

	protected static void Click(float x, float y) {
		Engine.mouse = new Vector2(x, y);
		Engine.leftButton = true;
		Engine.Frame();
		Engine.leftButton = false;
		Engine.Frame();
	}

	// The selector scene's "Webcam" object, sent a Webcam opened at that mode of camera 0.
	protected static GameObject SelectWebcam(int mode) {
		Scenes.Selector();
		Frames(1);
		GameObject webcam = GameObject.Find("Webcam");
		webcam.SendMessage("WebcamSelected", new Webcam(0, mode));
		return webcam;
	}

	protected static string Screen() {
		return string.Join("\n", Engine.guiLines);
	}

	protected static string MainTexture(string objectName) {
		return GameObject.Find(objectName).GetComponent<Renderer>().material.mainTexture.name;
	}

	protected static void Near(float expected, float actual) {
		Assert.Equal(expected, actual, 2);
	}
}
