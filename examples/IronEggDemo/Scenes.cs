// The demo's scenes, built in code as Unity would load them: the project's components with their
// inspector values. Art is blank placeholder textures and clips, named after their role.
using System.Linq;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// A blank texture named after its role, so tests can tell which texture is shown by its name;
	/// the 64 by 64 default is the width a failed image load leaves in place.
	/// </summary>
	public static Texture2D Placeholder(string role, int width = 64, int height = 64) {
		return new Texture2D(width, height) { name = role };
	}

	/// <summary>
	/// The array is assigned as given, and its order matters: the Textures object's material i
	/// pairs with image URL i.
	/// </summary>
	static void AddRenderer(GameObject go, params Material[] materials) {
		go.AddComponent<Renderer>().materials = materials;
	}

	/// <summary>
	/// The material and its texture are named apart: Material("Button3D", "buttonNormal") shows as
	/// buttonNormal.
	/// </summary>
	static Material Material(string name, string texture) {
		return new Material(name) { mainTexture = Placeholder(texture) };
	}

	static GameObject MainCamera() {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		return camera;
	}

	// The webcam planes with the displayer, the detector of the egg pattern and the adjustment panel.
	static GameObject WebcamObject(bool withSelector) {
		// A prefab, so its components get no Awake until the pattern instantiates it, as
		// IronEgg(Clone).
		GameObject egg = GameObject.Prefab("IronEgg");
		AddRenderer(egg, Material("IronEgg", "egg"));
		egg.AddComponent<ARMarker>();
		Animation clips = egg.AddComponent<Animation>();
		// Looping stand and walk clips, which IronEggAnimationControl switches between as the egg
		// moves.
		clips.AddClip("stand", 1f, true);
		clips.AddClip("walk", 1f, true);
		egg.AddComponent<IronEggAnimationControl>();

		GameObject webcam = new GameObject("Webcam");
		AddRenderer(webcam, new Material("Left"), new Material("Right"));
		// The Selector scene puts WebcamSelector on the webcam itself, while the IronEgg scene
		// uses a separate IronEggWebcamSelector aimed at this object.
		if (withSelector) {
			webcam.AddComponent<WebcamSelector>();
		}
		webcam.AddComponent<WebcamDisplayer>();
		// setup runs before Awake, so the resolution and the pattern, whose blueprint is the egg
		// prefab, are in place when the detector wakes.
		webcam.AddComponent<ARDetector>(d => {
			d.detectionResolution = 320;
			d.patterns = new[] { new ARPattern { bluePrint = egg, path = "data/patt.egg" } };
		});
		webcam.AddComponent<ARAdjustmentPanel>();
		return webcam;
	}

	public static void Selector() {
		MainCamera();
		WebcamObject(true);
	}

	public static void IronEgg() {
		// Created before the other objects; the tests expect its texture on the first GUI line,
		// covering the screen.
		new GameObject("Background").AddComponent<IronEggGUITest>(t => t.background = Placeholder("background"));
		MainCamera();
		GameObject webcam = WebcamObject(false);
		new GameObject("WebcamSelector").AddComponent<IronEggWebcamSelector>(s => {
			s.target = webcam;
			s.skin = new GUISkin("WebcamButton");
			s.bgTexture = Placeholder("selectorBackground");
			s.buttonsGroup = new Rect(0.1f, 0.1f, 0.8f, 0.8f);
			s.buttonHeight = 0.1f;
			s.buttonsOffset = 0.05f;
		});

		GameObject blackScreen = new GameObject("BlackScreen");
		Animation fade = blackScreen.AddComponent<Animation>();
		fade.AddClip("fade", 1f, false);
		// The mediator holds the fade clip, which plays when WEBCAM_SELECTED is broadcast.
		blackScreen.AddComponent<BlackScreenMediator>(m => m.blackScreenAnimation = fade);

		GameObject manualTour = new GameObject("ManualTour");
		// The skin names the four button styles, and those names appear on the drawn buttons.
		ManualTourGUI tourGUI = manualTour.AddComponent<ManualTourGUI>(g => g.skin = new GUISkin("ButtonForward", "ButtonBackward", "ButtonLeft", "ButtonRight"));
		manualTour.AddComponent<aiGUIMessengerControllor>(c => {
			c.aiGUITarget = tourGUI;
			// The tour GUI comes in only on WEBCAM_SELECTED; no message is set to take it out.
			c.transitionInMessage = new[] { IronEggDemoMessages.WEBCAM_SELECTED };
		});
	}

	public static void Tour(string[] imageURLs) {
		GameObject house = new GameObject("House");
		// The camera orbits the house's transform at the origin, which the orbit tests measure
		// distances from.
		MainCamera().AddComponent<MouseDragOrbit>(o => o.Target = house.transform);

		GameObject helpPanel = new GameObject("HelpPanel");
		AddRenderer(helpPanel, Material("HelpPanel", "helpPanel"));
		// Show is paired with the clip's start and Hide with its two-second end, so the panel
		// hides after that time.
		helpPanel.AddComponent<Animation>().AddClip("help", 2f, false, (0f, "Show"), (2f, "Hide"));
		helpPanel.AddComponent<HelpPanel>(p => p.overTexture = Placeholder("helpTip", 64, 32));

		GameObject helpButton = new GameObject("HelpButton");
		AddRenderer(helpButton, Material("HelpButton", "helpButton"));
		helpButton.AddComponent<HelpButton>(b => {
			b.overTexture = Placeholder("helpButtonOver");
			// The help button messages the panel, while the site button messages itself so that
			// its own SiteURLButton receives NavigateToSite.
			b.message = "TryTransitionIn";
			b.messageTarget = helpPanel;
		});

		GameObject siteButton = new GameObject("SiteButton");
		AddRenderer(siteButton, Material("SiteButton", "siteButton"));
		siteButton.AddComponent<HelpButton>(b => {
			b.overTexture = Placeholder("siteButtonOver");
			b.message = "NavigateToSite";
			b.messageTarget = siteButton;
		});
		siteButton.AddComponent<SiteURLButton>();

		GameObject button3D = new GameObject("Button3D");
		AddRenderer(button3D, Material("Button3D", "buttonNormal"));
		button3D.AddComponent<Button3D>(b => {
			b.textureOver = Placeholder("buttonOver");
			b.textureDown = Placeholder("buttonDown");
		});

		GameObject textures = new GameObject("Textures");
		// One material per URL, named Image0, Image1 and so on, each with its own placeholder
		// texture.
		Material[] materials = imageURLs.Select((url, i) => Material("Image" + i, "image" + i)).ToArray();
		foreach (Material m in materials) {
			// Each bump map gets a placeholder, so the loader's bump toggle has a texture to clear
			// and restore.
			m.SetTexture("_BumpMap", Placeholder(m.name + "Bump"));
		}
		// The renderer and the loader share one array, so a texture loaded into l.materials shows
		// on the renderer.
		AddRenderer(textures, materials);
		textures.AddComponent<LoadExternalTexture>(l => {
			l.imageURLs = imageURLs;
			l.materials = materials;
		});

		GameObject warning = new GameObject("Warning");
		warning.AddComponent<GUITest>();
		GameObject noEntrance = new GameObject("NoEntrance");
		noEntrance.transform.parent = warning.transform;
		noEntrance.AddComponent<NoEntranceWarning>(w => w.warningTexture = Placeholder("noEntrance", 256, 128));
		GameObject warningAnim = new GameObject("WarningAnim");
		warningAnim.transform.parent = warning.transform;
		// The one-second clip calls TransitionInComplete at its end, which lets
		// AnimationTransition accept the next transition.
		warningAnim.AddComponent<Animation>().AddClip("warning", 1f, false, (1f, "TransitionInComplete"));
		warningAnim.AddComponent<AnimationTransition>();
	}
}
