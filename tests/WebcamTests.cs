/*
 * Exercises webcam listing and opening, the selector scene, the IronEgg camera panel and the frame
 * displayer by driving frames and clicks through SceneTest. Each test then checks the screen's GUI
 * lines, the log, broadcasts or renderer materials. Several tests first call UseFile with a camera
 * list whose lines give a name, modes as widthxheight@rate and an optional frame file. UseFile
 * returns the list's path.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WebcamTests : SceneTest {
	[Fact]
	public void WebcamListsCamerasAndModesAndOpensOneAtItsMode() {
		WebcamInfo[] cameras = Webcam.getAvailableWebcams();
		Assert.Equal(new[] { "Stand-in Camera A", "Stand-in Camera B" }, cameras.Select(c => c.deviceName));
		Assert.Equal("320x240@30 640x480@30 800x600@15 1280x720@15",
			string.Join(" ", cameras[0].resolutionInfo.Select(r => r.widthResolution + "x" + r.heightResolution + "@" + r.refreshRate)));
		// The arguments pick camera index 1 and its mode index 1, and the opened size must match
		// that mode.
		Webcam webcam = new Webcam(1, 1);
		Assert.Equal((1280, 720), (webcam.width, webcam.height));
		webcam.releaseWebcam();
	}

	[Fact]
	public void WebcamFailuresThrowWebcamException() {
		// Index 2 is past the two listed cameras and mode 4 is past camera A's four modes, so both
		// must throw, while (0, 0) still opens.
		Assert.Throws<WebcamException>(() => new Webcam(2, 0));
		Assert.Throws<WebcamException>(() => new Webcam(0, 4));
		new Webcam(0, 0).releaseWebcam();
		// Deleting the list just written leaves nothing to enumerate, which must also throw.
		File.Delete(UseFile("UNITYMIXAR_CAMERAS", "none.txt", ""));
		Assert.Throws<WebcamException>(() => Webcam.getAvailableWebcams());
	}

	[Fact]
	public void SelectorListsModesInRangeOnceAndSendsTheOpenedWebcam() {
		UseFile("UNITYMIXAR_CAMERAS", "cameras.txt", "Wide|100x80@30 160x120@30 640x480@30 640x480@15 800x600@30\n");
		Scenes.Selector();
		Frames(1);
		Assert.Contains("Label (50, 40, 180, 20) \"Wide\"", Screen());
		Click(25, 45);
		Frames(1);
		// Only two modes are offered because 100x80 and 800x600 fall outside the accepted range
		// and 640x480 is listed once despite two rates. Splitting at ") " drops each button's
		// rectangle.
		Assert.Equal(new[] { "\"160 x 120\"", "\"640 x 480\"" }, Engine.guiLines.Where(l => l.StartsWith("Button")).Select(l => l.Split(") ")[1]));
		Click(100, 75);
		Assert.Contains("Webcamera Selected!", log.ToString());
		Assert.Contains("ARToolkit init successfully.", log.ToString());
		Assert.Equal(512, GameObject.Find("Webcam").GetComponent<Renderer>().materials[1].mainTexture.width);
	}

	[Fact]
	public void IronEggPanelOpensTheWidest43ModeAfterSlidingOut() {
		Scenes.IronEgg();
		int broadcasts = 0;
		Messenger.AddListener(IronEggDemoMessages.WEBCAM_SELECTED, () => broadcasts++);
		Frames(70);
		Assert.Contains("Button (184.32, 353.28, 655.36, 36.86) \"Camera 0[Stand-in Camera A]\" WebcamButton", Screen());
		// The y of 370 lands inside the Camera 0 button, which spans 353.28 to 390.14.
		Click(300, 370);
		Frames(20);
		// Nothing is broadcast while the panel slides out, and WEBCAM_SELECTED is sent exactly
		// once within 40 frames.
		Assert.Equal(0, broadcasts);
		Frames(20);
		Assert.Equal(1, broadcasts);
		Assert.DoesNotContain("WebcamButton", Screen());
		Material left = GameObject.Find("Webcam").GetComponent<Renderer>().materials[0];
		Assert.Equal((512, "(0.63, 0.94)"), (left.mainTexture.width, left.mainTextureScale.ToString()));
	}

	[Fact]
	public void IronEggPanelStaysOpenForACameraWithoutA43Mode() {
		Scenes.IronEgg();
		Frames(70);
		// The y of 425 lands on the Camera 1 button.
		Click(300, 425);
		Frames(40);
		Assert.DoesNotContain("Webcamera Selected!", log.ToString());
		Assert.Contains("\"Camera 1[Stand-in Camera B]\" WebcamButton", Screen());
	}

	[Fact]
	public void DisplayerCopiesTheFrameHalvesIntoTwoTextures() {
		string cameras = UseFile("UNITYMIXAR_CAMERAS", "cameras.txt", "Cam|4x2@30|f.ppm\n");
		// 2x2, top row red and blue, bottom row green and white
		File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(cameras), "f.ppm"),
			System.Text.Encoding.ASCII.GetBytes("P6\n2 2\n255\n").Concat(new byte[] { 255, 0, 0, 0, 0, 255, 0, 255, 0, 255, 255, 255 }).ToArray());
		GameObject webcam = SelectWebcam(0);
		Frames(10);
		Texture2D left = (Texture2D)webcam.GetComponent<Renderer>().materials[0].mainTexture;
		Texture2D right = (Texture2D)webcam.GetComponent<Renderer>().materials[1].mainTexture;
		// Texture row 0 is the image's bottom row. Each texture keeps its own half, with red over
		// green on the left and blue over white on the right.
		Assert.Equal(new Color(0, 1, 0, 1), left.GetPixel(1, 0));
		Assert.Equal(new Color(1, 0, 0, 1), left.GetPixel(0, 1));
		Assert.Equal(new Color(1, 1, 1, 1), right.GetPixel(0, 0));
		Assert.Equal(new Color(0, 0, 1, 1), right.GetPixel(1, 1));
	}
}
