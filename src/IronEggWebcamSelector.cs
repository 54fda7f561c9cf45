/*
 * Presents a sliding panel with a button for each available webcam. A click picks that camera's
 * widest 4:3 mode no wider than 640 and starts the outward transition. Only when that transition
 * completes is the Webcam opened, announced through Messenger and sent to target. The opened
 * camera is released when the application quits.
 */
using UnityEngine;

public class IronEggWebcamSelector : aiGUIBase {

	public GameObject target;

	public GUISkin skin;
	
	public Texture2D bgTexture;

	public Rect buttonsGroup;

	private  aiGUILayoutElement _layoutButtons;

	public float buttonHeight ;
	
	public float  buttonsOffset ;

	WebcamInfo [] _availableWebcamInfos;

	WebcamInfo _selectedWebcamInfo = null;

	int _selectedCamNr;
	int _selectedModeNr;

	public int	 maxResolutionWidth = 640;
	public int minResolutionWidth = 320;


	Webcam _webcam;


	// Use this for initialization
	void Awake () {
		_layout = new aiGUILayoutElement(aiGUIAligment.Bottom, new Rect(0f,0f,0.8f,0.6f),true,null);

		_layoutButtons = new aiGUILayoutElement(aiGUIAligment.TopLeft,buttonsGroup,true,_layout);

		functional = false;

		visible = false;

		TransitionIn();

		_availableWebcamInfos = Webcam.getAvailableWebcams();
	
	}

	public void OnApplicationQuit(){
		if(_webcam != null)
			_webcam.releaseWebcam();
	}
	
	protected override void UpdateTransitionProgress (float progress)
	{
		base.UpdateTransitionProgress (progress);

		// Slides the panel sideways with visibility: width 500 and visibility 0.4 give x = 300,
		// and visibility 1 gives 0.
		_layout.x = (1f - _visibility) * _layout.width;
	}

	protected override void DrawGUI ()
	{
		GUI.skin = skin;

		GUI.DrawTexture(_layout.drawRect,bgTexture);

		GUI.BeginGroup(_layout.drawRect);

		_layoutButtons.UpdateDrawRect();

		GUI.BeginGroup(_layoutButtons.groupDrawRect);

		for(int i = 0 ; i < _availableWebcamInfos.Length;i++){

			WebcamInfo wi = _availableWebcamInfos[i];





			// Offsets and heights are fractions of the button group's height: with offset 0.05,
			// height 0.2 and group height 100, button 2 sits at y = 50 and is 20 tall.
			Rect r = new Rect(0f,(i * buttonsOffset +  i * buttonHeight) 
			                  * _layoutButtons.groupDrawRect.height,
			                  _layoutButtons.groupDrawRect.width,buttonHeight * _layoutButtons.groupDrawRect.height);

			if(GUI.Button(r,"Camera "+i +"[" + wi.deviceName +"]",skin.GetStyle("WebcamButton")))
			{
				// Once a camera has been opened, further clicks are ignored.
				if(_webcam != null)
					continue;

				_selectedWebcamInfo = wi;

				int mode = 0;

				WebcamResolutionInfo [] availableResolutions = new WebcamResolutionInfo[_selectedWebcamInfo.resolutionInfo.Length] ;

				WebcamResolutionInfo chosenResolution = null;

				int maxResolutionWidth = 0;

				for(int j = 0 ; j < _selectedWebcamInfo.resolutionInfo.Length;j++){
					WebcamResolutionInfo info = _selectedWebcamInfo.resolutionInfo[j];

					// Keeps the widest mode whose height is exactly three quarters of its width,
					// capped at 640: of 320x240, 640x480 and 1280x960, 640x480 wins.
					if(info.heightResolution  / (float)info.widthResolution == 0.75f 
					   && info.widthResolution > maxResolutionWidth
					   && info.widthResolution <= 640){
						maxResolutionWidth = info.widthResolution;
						chosenResolution = info;

						Debug.Log("!!!"+info);
					
					}


				}

				if(chosenResolution != null){
					_selectedCamNr = _selectedWebcamInfo.deviceNr;

					_selectedModeNr = chosenResolution.modeNr;

					TransitionOut();
					// Leaving the loop still reaches both EndGroup calls below.
					break;
				}else
				{
					Debug.Log ("Shit!");
				}

			}
		}

		GUI.EndGroup();

		GUI.EndGroup ();
	}



	protected override void TransitionOutComplete ()
	{
		base.TransitionOutComplete ();

		_webcam = new Webcam(_selectedCamNr,_selectedModeNr);

		Messenger.Broadcast(IronEggDemoMessages.WEBCAM_SELECTED);

		target.SendMessage("WebcamSelected",_webcam);

		Debug.Log("Webcamera Selected!");
	}


}
