/*
 * Plays the black screen animation when the WEBCAM_SELECTED event is broadcast through Messenger.
 */
using UnityEngine;

public class BlackScreenMediator : MonoBehaviour {

	public Animation blackScreenAnimation;

	// Use this for initialization
	void Awake () {

		// Registering in Awake puts the listener in place before a webcam can be selected.
		Messenger.AddListener(IronEggDemoMessages.WEBCAM_SELECTED,OnWebcamSelected);

	
	}

	void OnWebcamSelected(){
		blackScreenAnimation.Play() ;
	}


}
