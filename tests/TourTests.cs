/*
 * Tests of the house tour scene from Scenes.Tour: the 3D button's textures, the help and site
 * buttons, loading external images into the shared materials along with the bump toggle, and the
 * camera orbit with its momentum and its pitch and distance limits. TourCamera builds the scene,
 * runs one frame and parks the mouse before handing back the camera.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class TourTests : SceneTest {
	static Transform TourCamera() {
		Scenes.Tour(new string[0]);
		Frames(1);
		// away from the GUI's buttons
		Engine.mouse = new Vector2(500, 500);
		return GameObject.Find("Main Camera").transform;
	}

	[Fact]
	public void Button3DShowsNormalOverAndDownTextures() {
		Scenes.Tour(new string[0]);
		Frames(1);
		Assert.Equal("buttonNormal", MainTexture("Button3D"));
		// Hovering alone shows the over texture and holding the left button shows down; releasing,
		// then leaving, steps back through over to normal.
		Engine.hovered = GameObject.Find("Button3D");
		Frames(1);
		Assert.Equal("buttonOver", MainTexture("Button3D"));
		Engine.leftButton = true;
		Frames(1);
		Assert.Equal("buttonDown", MainTexture("Button3D"));
		Engine.leftButton = false;
		Frames(1);
		Assert.Equal("buttonOver", MainTexture("Button3D"));
		Engine.hovered = null;
		Frames(1);
		Assert.Equal("buttonNormal", MainTexture("Button3D"));
	}

	[Fact]
	public void HelpButtonShowsThePanelWhichDrawsItsTipAndHides() {
		Scenes.Tour(new string[0]);
		Frames(1);
		Renderer panel = GameObject.Find("HelpPanel").GetComponent<Renderer>();
		Assert.False(panel.enabled);
		Engine.hovered = GameObject.Find("HelpButton");
		// Clicking the hovered help button sends TryTransitionIn to the panel, which enables its
		// renderer at once.
		Click(300, 300);
		Assert.Equal("helpButtonOver", MainTexture("HelpButton"));
		Assert.True(panel.enabled);
		Engine.hovered = panel.gameObject;
		Frames(1);
		Assert.Contains("Texture (300, 292, 64, 32) helpTip", Screen());
		// The help clip ends in Hide, so after 120 more frames the panel is disabled again.
		Frames(120);
		Assert.False(panel.enabled);
	}

	[Fact]
	public void SiteButtonOpensItsUrl() {
		Scenes.Tour(new string[0]);
		Engine.hovered = GameObject.Find("SiteButton");
		// The site button sends NavigateToSite to itself, and its SiteURLButton logs the URL it
		// opens.
		Click(300, 300);
		Assert.Contains("OpenURL: http://studio.example", log.ToString());
	}

	[Fact]
	public void UpdateLoadsEachImageAndBumpClearsAndRestoresTheBumpMaps() {
		string png = Path.Combine(Directory.CreateTempSubdirectory().FullName, "red-blue.png");
		// A two-pixel image; the assertions below expect red, then blue.
		File.WriteAllBytes(png, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAIAAAB7QOjdAAAADUlEQVR4nGP4zwAE/wEHAAH/4iOeWQAAAABJRU5ErkJggg=="));
		// The second URL names a file that does not exist.
		Scenes.Tour(new[] { "file://" + png, "file://" + png + ".missing" });
		Frames(1);
		// The click at (50, 30) asks for the reload, which completes over later frames; the loop
		// polls up to 100 times, 10 ms apart, until both the reload line and the error for the
		// missing file are logged.
		Click(50, 30);
		for (int i = 0; i < 100 && !(log.ToString().Contains("Reload textures") && log.ToString().Contains("Error")); i++) {
			Thread.Sleep(10);
			Frames(1);
		}
		Material material = GameObject.Find("Textures").GetComponent<Renderer>().material;
		Texture2D image = (Texture2D)material.mainTexture;
		Assert.Equal((2, 1), (image.width, image.height));
		Assert.Equal((new Color(1, 0, 0, 1), new Color(0, 0, 1, 1)), (image.GetPixel(0, 0), image.GetPixel(1, 0)));
		// the missing image leaves its texture as it was
		Assert.Equal(64, GameObject.Find("Textures").GetComponent<Renderer>().materials[1].mainTexture.width);
		// Only one reload line is logged, though there are two URLs.
		Assert.Single(log.ToString().Split('\n'), l => l.StartsWith("Reload textures"));
		LoadExternalTexture loader = GameObject.Find("Textures").GetComponent<LoadExternalTexture>();
		Texture bump = material.GetTexture("_BumpMap");
		// Clearing bump removes the bump map, and setting it back restores the same texture
		// object.
		loader.bump = false;
		Assert.Null(material.GetTexture("_BumpMap"));
		loader.bump = true;
		Assert.Same(bump, material.GetTexture("_BumpMap"));
	}

	[Fact]
	public void OrbitTurnsWhileDraggingWithMomentumThatDiesAway() {
		Transform camera = TourCamera();
		float yaw = camera.eulerAngles.y;
		Engine.leftButton = true;
		// Five frames of Mouse X 1 with the button held increase the yaw; it keeps growing for one
		// frame after release and has stopped 60 frames later.
		for (int i = 0; i < 5; i++) {
			Engine.axes["Mouse X"] = 1;
			Frames(1);
		}
		Engine.leftButton = false;
		Assert.True(camera.eulerAngles.y > yaw);
		yaw = camera.eulerAngles.y;
		Frames(1);
		Assert.True(camera.eulerAngles.y > yaw);
		Frames(60);
		yaw = camera.eulerAngles.y;
		Frames(1);
		Assert.Equal(yaw, camera.eulerAngles.y);
		// The camera still looks at the house at the origin from 10 units away.
		Near(10, camera.InverseTransformPoint(new Vector3(0, 0, 0)).z);
	}

	[Fact]
	public void OrbitKeepsPitchAndDistanceWithinTheirLimits() {
		Transform camera = TourCamera();
		Engine.leftButton = true;
		// Mouse Y of -50 raises the pitch until it is clamped at 80, and +50 lowers it to the
		// floor of 20.
		for (int i = 0; i < 30; i++) {
			Engine.axes["Mouse Y"] = -50;
			Frames(1);
		}
		Near(80, camera.eulerAngles.x);
		for (int i = 0; i < 30; i++) {
			Engine.axes["Mouse Y"] = 50;
			Frames(1);
		}
		Near(20, camera.eulerAngles.x);
		Engine.leftButton = false;
		for (int i = 0; i < 10; i++) {
			// Scrolling in brings the camera to its nearest distance of 6, and scrolling out stops
			// at 20.
			Engine.axes["Mouse ScrollWheel"] = 10;
			Frames(1);
		}
		Near(6, camera.InverseTransformPoint(new Vector3(0, 0, 0)).z);
		Frames(60);
		for (int i = 0; i < 30; i++) {
			Engine.axes["Mouse ScrollWheel"] = -10;
			Frames(1);
		}
		Near(20, camera.InverseTransformPoint(new Vector3(0, 0, 0)).z);
	}
}
