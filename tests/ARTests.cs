/*
 * Tests of the marker detection path: the detector turning each pass's results into the egg's
 * pose, its error logging, how a pattern picks among results, how the result center lays one float
 * buffer out among patterns, the adjustment panel's controls, and the egg switching between its
 * walk and stand clips. EggPrefab builds the smallest scene a pattern needs: a main camera and a
 * prefab with a renderer and an ARMarker.
 */
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class ARTests : SceneTest {
	static GameObject EggPrefab() {
		new GameObject("Main Camera").AddComponent<Camera>();
		GameObject egg = GameObject.Prefab("Egg");
		egg.AddComponent<Renderer>();
		egg.AddComponent<ARMarker>();
		return egg;
	}

	[Fact]
	public void DetectorShowsMovesAndHidesTheEggAndReplaysTheLastPose() {
		GameObject webcam = SelectWebcam(1);
		// passes every 3 frames: 1 to 6 at confidence 0.9 nearing from z 1000 to 500 (scaled by 0.03)
		Frames(16);
		GameObject egg = GameObject.Find("IronEgg(Clone)");
		Assert.True(egg.GetComponent<Renderer>().enabled);
		Near(17.4375f, egg.transform.position.z);
		Near(180, egg.transform.eulerAngles.y);
		// passes 7 to 9 under minConfidence
		Frames(12);
		Assert.False(egg.GetComponent<Renderer>().enabled);
		// Re-applies the stored results of the last pass, which shows the egg again, now at z
		// 16.21875 rather than the 17.4375 it had after the earlier passes.
		webcam.GetComponent<ARDetector>().patterns[0].UpdateUsingLastFrameResults();
		Assert.True(egg.GetComponent<Renderer>().enabled);
		Near(16.21875f, egg.transform.position.z);
	}

	[Fact]
	public void DetectorLogsBadCameraParametersBadPatternsAndNoPatterns() {
		// The paths are crossed on purpose: the camera parameters point at a pattern file and the
		// only pattern points at the camera file, so the first WebcamSelected fails the toolkit
		// init.
		ARDetector detector = new GameObject("Detector").AddComponent<ARDetector>(d => {
			d.detectionResolution = 320;
			d.camparamPath = "data/patt.egg";
			d.patterns = new[] { new ARPattern { path = "data/camera_para.dat" } };
		});
		Webcam webcam = new Webcam(0, 1);
		detector.SendMessage("WebcamSelected", webcam);
		// With the camera file right, init passes and the crossed pattern path fails to load; with
		// no patterns at all, the third selection logs its own error.
		detector.camparamPath = "data/camera_para.dat";
		detector.SendMessage("WebcamSelected", webcam);
		detector.patterns = new ARPattern[0];
		detector.SendMessage("WebcamSelected", webcam);
		// Only the Error lines are compared, each trimmed of trailing whitespace, in the order of
		// the three selections.
		Assert.Equal(new[] {
			"Error: UnityException: ARToolkit failed to init",
			"Error: UnityException: FAIL to load pattern: data/camera_para.dat",
			"Error: UnityException: No pattern files specified!" },
			log.ToString().Split('\n').Where(l => l.StartsWith("Error")).Select(l => l.TrimEnd()));
	}

	[Fact]
	public void PatternTakesTheBestResultAtOrAboveMinConfidenceTheLaterWinningTies() {
		ARPattern pattern = new ARPattern { bluePrint = EggPrefab() };
		pattern.InitMarkerObjects();
		Frames(1);
		GameObject marker = GameObject.Find("Egg(Clone)");
		Quaternion[] rotations = { Quaternion.identity, Quaternion.identity };
		// 0.5 beats 0.2, so the marker takes the first result's x of 100, shown as a local x of
		// 1.5.
		pattern.UpdateDetectionResult(2, new[] { 0.5, 0.2 }, new[] { new Vector3(100, 0, 0), new Vector3(0, 0, 0) }, rotations);
		Assert.True(marker.GetComponent<Renderer>().enabled);
		Near(1.5f, marker.transform.localPosition.x);
		// A lone 0.49 falls below the minimum confidence, which must therefore lie above 0.49 and
		// at most 0.5, so the marker is hidden.
		pattern.UpdateDetectionResult(1, new[] { 0.49 }, new[] { new Vector3(100, 0, 0) }, rotations);
		Assert.False(marker.GetComponent<Renderer>().enabled);
		// The confidences tie at 0.8, and the later result, at x 200, wins.
		pattern.UpdateDetectionResult(2, new[] { 0.8, 0.8 }, new[] { new Vector3(0, 0, 0), new Vector3(200, 0, 0) }, rotations);
		Near(3.75f, marker.transform.localPosition.x);
	}

	[Fact]
	public void ResultCenterGivesEachPatternViewsOverOneBuffer() {
		ARPattern[] patterns = { new ARPattern { bluePrint = EggPrefab() }, new ARPattern { maxInstances = 2 } };
		ARDetectionResultCenter center = new ARDetectionResultCenter(ref patterns);
		// a slot for each instance
		float[] data = new float[3 * ARDetectionResult.RESULT_DATA_SIZE];
		Assert.Equal(data.Length, patterns[0].detectionResults[0].resultDatas.Length);
		for (int slot = 0; slot < 3; slot++) {
			// Each 18-float slot holds a confidence, a position of (1, 2, 3), four values 0, 0, 0,
			// 1, a 2D center of (160, 120), then eight vertex values from offset 10; the
			// confidence falls by one per slot: 0.9, -0.1, -1.1.
			float[] values = { 0.9f - slot, 1, 2, 3, 0, 0, 0, 1, 160, 120 };
			values.CopyTo(data, slot * 18);
			for (int v = 0; v < 8; v++) {
				// Vertex v of slot s is 100 + v + 0.5 s, so slots 0 and 1 differ by 0.5 at every
				// vertex, and vertex 7 of slot 0 is 107.
				data[slot * 18 + 10 + v] = 100 + v + slot * 0.5f;
			}
		}
		// The data is written after the center is built, and the results read it from the shared
		// unmanaged buffer without being told of the copy.
		Marshal.Copy(data, 0, center.resultDatasPtr, data.Length);
		// Slots go in pattern order: pattern 0 gets slot 0 and pattern 1, with two instances, gets
		// slots 1 and 2, so last is slot 1 and pattern 1's second result is slot 2.
		ARDetectionResult first = patterns[0].detectionResults[0], last = patterns[1].detectionResults[0];
		Assert.Equal((0.9f, new Vector3(1, 2, 3), new Vector2(160, 120), 107f), (first.confidence, first.position, first.center2d, first.vertexData(7)));
		Assert.True(first.detected);
		Assert.False(last.detected);
		// The 0.5 gap at each vertex is within a tolerance of 0.6 but beyond one of 0.4.
		Assert.True(last.SameInPixelLevel(first, 0.6f));
		Assert.False(first.SameInPixelLevel(last, 0.4f));
		Assert.Equal(0.9f - 2, patterns[1].detectionResults[1].confidence);
		// The marker keeps slot 0's result object and is placed at half of its (1, 2, 3) position.
		patterns[0].UpdateDetectionResults();
		ARMarker marker = GameObject.Find("Egg(Clone)").GetComponent<ARMarker>();
		Assert.Same(first, marker.oldDetectionResult);
		Assert.Equal(new Vector3(0.5f, 1, 1.5f), marker.transform.localPosition);
	}

	[Fact]
	public void AdjustPanelShowsTheThresholdImageAndTunesTheDetector() {
		GameObject webcam = SelectWebcam(1);
		ARDetector detector = webcam.GetComponent<ARDetector>();
		// The button toggles the panel; the threshold image's line, mean included, is kept so the
		// test can check that it changes.
		Engine.buttonsDown.Add("Show Adjust Panel");
		Frames(1);
		string image = Engine.guiLines.First(l => l.StartsWith("Texture (20, 22.5, 240, 180)  320x240 mean"));
		// CONST held at the slider's left end
		Engine.mouse = new Vector2(285, 50);
		Engine.leftButton = true;
		Frames(4);
		Engine.leftButton = false;
		// Holding the slider's left end for four frames sets CONST to -10.
		Assert.Equal(-10f, detector.adp_constantParam);
		// The new CONST changes the threshold image, so the old line with its old mean is no
		// longer drawn.
		Assert.DoesNotContain(image, Screen());
		// These three clicks toggle, in order, the adaptive method, invert and mirror display.
		Click(290, 120);
		Click(290, 155);
		Click(290, 190);
		Assert.Equal((1, true, true), (detector.adp_adaptiveMethod, detector.adp_invert, detector.mirrorDisplay));
		// A second press hides the panel along with its sliders.
		Engine.buttonsDown.Add("Show Adjust Panel");
		Frames(1);
		Assert.DoesNotContain("Slider", Screen());
	}

	[Fact]
	public void EggWalksWhileMovingForwardAndStandsOneAndAHalfSecondsAfterStopping() {
		GameObject egg = new GameObject("Egg");
		Animation clips = egg.AddComponent<Animation>();
		clips.AddClip("stand", 1f, true);
		clips.AddClip("walk", 1f, true);
		egg.AddComponent<IronEggAnimationControl>();
		// One frame passes at rest, then the egg moves forward 0.1 a frame for ten frames.
		Frames(1);
		for (int i = 0; i < 10; i++) {
			egg.transform.position += new Vector3(0, 0, 0.1f);
			Frames(1);
		}
		Assert.Equal("walk", clips.playingClip);
		// The egg still walks 85 frames after its last move and stands 10 frames later, so the
		// switch to stand falls between the two checks.
		Frames(85);
		Assert.Equal("walk", clips.playingClip);
		Frames(10);
		Assert.Equal("stand", clips.playingClip);
	}
}
