/*
 * Tests of the GUI layer, on the 1024 by 768 screen the background test shows: the Messenger event
 * bus with its typed listeners and its errors, aiGUIMessengerControllor turning broadcasts into
 * panel transitions, the timing of aiGUIBase transitions, and aiGUILayoutElement rects placed by
 * anchor inside their containers. They also cover the demo scenes' warning, animation transition,
 * manual tour, black screen and background.
 */
using System;
using UnityEngine;
using Xunit;

public class GUITests : SceneTest {
	[Fact]
	public void MessengerAddsBroadcastsAndRemovesListenersOfZeroToThreeArguments() {
		string heard = "";
		Callback c0 = () => heard += "0;";
		Callback<int> c1 = a => heard += a + ";";
		Callback<int, string> c2 = (a, b) => heard += a + b + ";";
		Callback<int, string, bool> c3 = (a, b, c) => heard += a + b + c + ";";
		Messenger.AddListener("e0", c0);
		Messenger<int>.AddListener("e1", c1);
		Messenger<int, string>.AddListener("e2", c2);
		Messenger<int, string, bool>.AddListener("e3", c3);
		// Round 0 reaches every listener once; all are then removed, so round 1 adds nothing and
		// each event appears once in the expected string.
		for (int round = 0; round < 2; round++) {
			Messenger.Broadcast("e0");
			Messenger<int>.Broadcast("e1", 1);
			Messenger<int, string>.Broadcast("e2", 2, "b");
			Messenger<int, string, bool>.Broadcast("e3", 3, "c", true);
			if (round == 0) {
				Messenger.RemoveListener("e0", c0);
				Messenger<int>.RemoveListener("e1", c1);
				Messenger<int, string>.RemoveListener("e2", c2);
				Messenger<int, string, bool>.RemoveListener("e3", c3);
			}
		}
		Assert.Equal("0;1;2b;3cTrue;", heard);
	}

	[Fact]
	public void MessengerFailsOnMismatchedSignaturesAndMissingRequiredListeners() {
		Callback<int> listener = a => { };
		Messenger<int>.AddListener("e", listener);
		// The name e is now bound to one int argument, so broadcasting it with none fails.
		Assert.Throws<BroadcastException>(() => Messenger.Broadcast("e"));
		// A listener with no arguments cannot join the int listeners of e.
		Assert.Throws<InvalidCastException>(() => Messenger.AddListener("e", () => { }));
		// Removing a listener that was never added throws whether the name is known or not, while
		// broadcasting an unknown name with no requirement stays silent.
		Assert.Throws<ListenerException>(() => Messenger.RemoveListener("e", () => { }));
		Assert.Throws<ListenerException>(() => Messenger.RemoveListener("unknown", () => { }));
		Messenger.Broadcast("unknown");
		Messenger<int>.RemoveListener("e", listener);
		// The last listener gone, the name goes too: silent again, and a required listener is missing.
		Messenger.Broadcast("e");
		Assert.Throws<BroadcastException>(() => Messenger<int>.Broadcast("e", 1, MessengerMode.REQUIRE_LISTENER));
	}

	[Fact]
	public void ControllorTurnsMessagesIntoTransitionsAndFunctional() {
		GameObject go = new GameObject("Panel");
		aiGUIBase panel = go.AddComponent<aiGUIBase>();
		go.AddComponent<aiGUIMessengerControllor>(c => {
			c.aiGUITarget = panel;
			c.transitionInMessage = new[] { "in" };
			c.transitionOutMessage = new[] { "out" };
			c.functionalMessage = new[] { "on" };
			c.unfunctionalMessage = new[] { "off" };
		});
		Frames(1);
		Messenger.Broadcast("in");
		// 60 frames cover the whole transition in, after which the panel is functional, as in the
		// panel test.
		Frames(60);
		Assert.True(panel.visible && panel.functional);
		// off and on switch functional at once, without any frames.
		Messenger.Broadcast("off");
		Assert.False(panel.functional);
		Messenger.Broadcast("on");
		Assert.True(panel.functional);
		Messenger.Broadcast("out");
		// Going out takes 30 frames, and 31 leaves one frame of margin.
		Frames(31);
		Assert.False(panel.visible);
	}

	[Fact]
	public void PanelEasesInAndOutAndIsFunctionalOnlyOnceIn() {
		aiGUIBase panel = new GameObject("Panel").AddComponent<aiGUIBase>();
		// After 30 frames the panel is visible but not yet functional; it becomes functional only
		// when the 60-frame transition in completes.
		panel.TransitionIn();
		Frames(30);
		Assert.True(panel.visible);
		Assert.False(panel.functional);
		Frames(30);
		Assert.True(panel.functional);
		// TransitionOut drops functional at once; the panel stays visible through frame 29 and
		// hides on frame 30.
		panel.TransitionOut();
		Assert.False(panel.functional);
		Frames(29);
		Assert.True(panel.visible);
		Frames(1);
		Assert.False(panel.visible);

		// Centered and half the screen: 512 by 384, at (1024 - 512) / 2 = 256 and (768 - 384) / 2
		// = 192.
		aiGUILayoutElement box = new aiGUILayoutElement(aiGUIAligment.Center, new Rect(0, 0, 0.5f, 0.5f), true, null);
		// 100 by 50 in pixels, anchored to box's bottom right at (768, 576) with a -10 offset: x =
		// 768 - 100 - 10 = 658 and y = 576 - 50 - 10 = 516, which is (402, 324) from box's origin.
		aiGUILayoutElement inner = new aiGUILayoutElement(aiGUIAligment.BottomRight, new Rect(-10, -10, 100, 50), false, box);
		Assert.Equal("(256, 192, 512, 384)", box.drawRect.ToString());
		Assert.Equal("(658, 516, 100, 50)", inner.drawRect.ToString());
		Assert.Equal("(402, 324, 100, 50)", inner.groupDrawRect.ToString());
		// inside the group opened on inner's group rect, inside box's
		Assert.Equal("(5, 5, 10, 10)", new aiGUILayoutElement(aiGUIAligment.TopLeft, new Rect(5, 5, 10, 10), false, inner).groupDrawRect.ToString());
		// Doubling the width keeps the bottom-right anchor, so x moves left by 100 to 558.
		inner.scaleX = 2;
		inner.UpdateDrawRect();
		Assert.Equal("(558, 516, 200, 50)", inner.drawRect.ToString());
	}

	[Fact]
	public void LayoutPutsEachAnchorOfTheRectOnTheSameAnchorOfItsContainer() {
		Rect area = new Rect(100, 50, 400, 200);
		// The area's anchors in enum order: the four corners, then the top, right, bottom and left
		// midpoints, then the center.
		Assert.Equal("(100, 50) (500, 50) (100, 250) (500, 250) (300, 50) (500, 150) (300, 250) (100, 150) (300, 150)",
			string.Join(" ", Array.ConvertAll((aiGUIAligment[])Enum.GetValues(typeof(aiGUIAligment)), a => aiGUIUtils.GetOriginByAlignment(a, area))));
		aiGUILayoutElement container = new aiGUILayoutElement(aiGUIAligment.TopLeft, area);
		foreach (aiGUIAligment a in Enum.GetValues(typeof(aiGUIAligment))) {
			// 0.1 of 400 and 0.2 of 200 both give 40, and each anchor of e lands on the same
			// anchor of its container.
			aiGUILayoutElement e = new aiGUILayoutElement(a, new Rect(0, 0, 0.1f, 0.2f), true, container);
			Assert.Equal("40x40", e.drawRect.width + "x" + e.drawRect.height);
			Assert.Equal(aiGUIUtils.GetOriginByAlignment(a, area), aiGUIUtils.GetOriginByAlignment(a, e.drawRect));
		}
	}

	[Fact]
	public void WarningComesInAtTheBottomRightWideThenTallAndGoesOut() {
		Scenes.Tour(new string[0]);
		Frames(1);
		// The click at (50, 10) brings the warning in; the later click at (170, 10) sends it out.
		Click(50, 10);
		Frames(30);
		// After 30 frames the texture is 15.52 by 2.56 and ends at the screen's bottom right
		// (1024.01, 768): about 6 percent of its 256 width but only 2 percent of its 128 height.
		Assert.Contains("Texture (1008.49, 765.44, 15.52, 2.56) noEntrance", Screen());
		Frames(31);
		// Fully in, it is 256 by 128 at (1024 - 256, 768 - 128).
		Assert.Contains("Texture (768, 640, 256, 128) noEntrance", Screen());
		Click(170, 10);
		Frames(31);
		Assert.DoesNotContain("noEntrance", Screen());
	}

	[Fact]
	public void AnimationTransitionRefusesASecondUntilItsClipCompletes() {
		Scenes.Tour(new string[0]);
		Frames(1);
		Animation clip = GameObject.Find("WarningAnim").GetComponent<Animation>();
		Click(50, 10);
		Assert.Equal("warning", clip.playingClip);
		// A second transition asked for while the clip plays is refused with a logged warning.
		Click(170, 10);
		Assert.Contains("Warning: You can't do transition while in transition", log.ToString());
		// Once the clip has finished and its end event has completed the transition, the next
		// click plays it again.
		Frames(60);
		Assert.Null(clip.playingClip);
		Click(170, 10);
		Assert.Equal("warning", clip.playingClip);
	}

	[Fact]
	public void ManualTourSlidesUpWithFourButtonsOnceAWebcamIsChosen() {
		Scenes.IronEgg();
		// The tour buttons are not drawn before a webcam is picked.
		Frames(70);
		Assert.DoesNotContain("ButtonForward", Screen());
		Click(300, 370);
		Frames(100);
		string screen = Screen();
		// The buttons are 40 by 40 and form a cross centered on x 512, the middle of the screen:
		// forward sits above backward, with left and right on either side of it.
		Assert.Contains("Button (492, 688, 40, 40) \"\" ButtonForward", screen);
		Assert.Contains("Button (452, 728, 40, 40) \"\" ButtonLeft", screen);
		Assert.Contains("Button (492, 728, 40, 40) \"\" ButtonBackward", screen);
		Assert.Contains("Button (532, 728, 40, 40) \"\" ButtonRight", screen);
	}

	[Fact]
	public void BlackScreenFadesWhenAWebcamIsSelected() {
		Scenes.IronEgg();
		// A direct broadcast, with no frame or click, is enough to start the fade.
		Messenger.Broadcast(IronEggDemoMessages.WEBCAM_SELECTED);
		Assert.Equal("fade", GameObject.Find("BlackScreen").GetComponent<Animation>().playingClip);
	}

	[Fact]
	public void BackgroundCoversTheScreen() {
		Scenes.IronEgg();
		Frames(1);
		// The background is the first GUI line drawn, and it spans the whole 1024 by 768 screen.
		Assert.Contains("Texture (0, 0, 1024, 768) background", Engine.guiLines[0]);
	}
}
