/*
 * Lets the user pick a webcam and then a capture mode with IMGUI buttons. OnGUI first lists the
 * devices found at Start. After a device is chosen, it lists that device's modes within the width
 * limits. A click on a mode creates the Webcam, passes it by SendMessage to WebcamSelected on this
 * GameObject and ends both menus. The webcam is released when the application quits.
 */
using UnityEngine;

public class WebcamSelector : MonoBehaviour {
	
	public GUISkin skin;
	public int maxResolutionWidth = 640;
	public int minResolutionWidth = 160;
	
	WebcamInfo[] _availableWebcamInfos;
	WebcamInfo _selectedWebcamInfo;
	Webcam _webcam;
	
	void Start() {
		_availableWebcamInfos = Webcam.getAvailableWebcams();
	}
	
	public void OnApplicationQuit() {
		if (_webcam != null) {
			_webcam.releaseWebcam();
		}
	}
	
	void OnGUI() {
		if (_selectedWebcamInfo == null) {
			if(skin){
				GUI.skin = skin;
			}
			GUI.BeginGroup(new Rect(10, 10, 200, Screen.height-20));
			GUI.Box(new Rect(0,0,200,Screen.height-20), "Select Webcam");
			foreach (WebcamInfo webcamInfo in _availableWebcamInfos) {
				if (GUI.Button(new Rect (10, webcamInfo.deviceNr * 30 + 30, 20, 20), " ")) {
					_selectedWebcamInfo = webcamInfo;
				}
				GUI.Label(new Rect(40, webcamInfo.deviceNr * 30 + 30, 180, 20), webcamInfo.deviceName);
			}
			GUI.EndGroup();
		} else if (_webcam == null) {
			if(skin){
				GUI.skin = skin;
			}
			GUI.BeginGroup(new Rect(10, 10, 200, Screen.height-20));
			GUI.Box(new Rect(0,0,200,Screen.height-20), "Set Resolution");
			int resInfoArrayPos = 0;
			// Holds the sizes already shown. resInfoArrayPos counts them and also sets each
			// button's row. A mode that repeats an earlier width and height, such as a second 640
			// x 480 mode with another refresh rate, gets no button, so the first mode's number is
			// the one used.
			WebcamResolutionInfo[] previousResInfo = new WebcamResolutionInfo[_selectedWebcamInfo.resolutionInfo.Length];
			foreach (WebcamResolutionInfo resInfo in _selectedWebcamInfo.resolutionInfo) {
				if (resInfo.widthResolution <= maxResolutionWidth && resInfo.widthResolution >= minResolutionWidth) {
					bool added = false;
					if (resInfoArrayPos > 0) {
						for (int t = 0; t < resInfoArrayPos; t++) {
							added |= previousResInfo[t].widthResolution == resInfo.widthResolution && previousResInfo[t].heightResolution == resInfo.heightResolution;
						}
					}
					if (!added) {
						previousResInfo[resInfoArrayPos] = resInfo;
						if (GUI.Button(new Rect(10, 30 + resInfoArrayPos * 30, 180, 20), resInfo.widthResolution + " x " + resInfo.heightResolution)) {
							_webcam = new Webcam(_selectedWebcamInfo.deviceNr, resInfo.modeNr);
							Debug.Log("Webcamera Selected!");
							SendMessage("WebcamSelected", _webcam);
							// Closes the group opened above before the early return.
							GUI.EndGroup();
							return;					
						}
						resInfoArrayPos++;
					}
	 			}
			}
			GUI.EndGroup();
		}
	}
}
