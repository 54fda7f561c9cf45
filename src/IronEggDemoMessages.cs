/*
 * Holds the event name that the webcam selector broadcasts and listeners subscribe to.
 */
using UnityEngine;

public class IronEggDemoMessages {
	public const string WEBCAM_SELECTED = "iron_egg_demo_webcam_selected";
}
