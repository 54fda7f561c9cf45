/*
 * Shows a toggleable panel for tuning the sibling ARDetector's adaptive threshold at runtime.
 * Update flips showAdjustPanel on a button press, and the setter lazily creates a point-filtered
 * texture and a pinned color buffer sized to the detector's detection image. While the panel is
 * shown, each OnGUI pass has the native plugin fill that buffer with the threshold image, copies
 * it into the texture and draws it. It then draws controls that write straight into the detector's
 * public fields, which its detection loop reads on every cycle.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

[RequireComponent(typeof(ARDetector))]
public class ARAdjustmentPanel : MonoBehaviour {

	[DllImportAttribute("UnityMixar", EntryPoint="drawAdaptiveThresholdImage")]
	private static extern int drawAdaptiveThresholdImage(IntPtr colors);
	
	protected ARDetector _arDetector;
	//Texture object for showing "Threshold Image" from arDetector.
	private Texture2D thresholdTexture;
	private TextureColors thresholdColors;

	private bool _showAdjustPanel = false;
	public bool showAdjustPanel
	{
		get
		{
			return _showAdjustPanel;
		}
		set
		{
			_showAdjustPanel = value;
			// Setup waits for a webcam because the detection height is derived from the webcam's
			// size; showing the panel before then leaves the texture null, and setup is tried
			// again the next time the panel is shown.
			if(_showAdjustPanel && thresholdTexture == null && _arDetector.webcam != null)
			{
				//Init texture and array, if they're not initialize yet.
				thresholdTexture = new Texture2D(_arDetector.detectionImageWidth, _arDetector.detectionImageHeight, TextureFormat.ARGB32, false);
				thresholdTexture.filterMode = FilterMode.Point;		//Show pixel as is.
				thresholdColors = new TextureColors(thresholdTexture.width,thresholdTexture.height);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		_arDetector = gameObject.GetComponent<ARDetector>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("Show Adjust Panel"))
		{
			showAdjustPanel = !showAdjustPanel;
		}
	}

	// Show adjustment UI.
	void OnGUI()
	{
		if(showAdjustPanel)
		{
			GUI.BeginGroup(new Rect (0,0,400,225));
			GUI.Box (new Rect (0,0,400,225),"");

			if(thresholdColors != null)
			{
				drawAdaptiveThresholdImage(thresholdColors.ptr).ToString();
				thresholdTexture.SetPixels(thresholdColors.colors);
				thresholdTexture.Apply();	//Assign colors to texture.
				GUI.DrawTexture(new Rect (20,22.5f,240,180),thresholdTexture);
			}

			//Slider part.
			GUI.BeginGroup(new Rect (285,22.5f,90,180));
			{
				//Const Param Slider
				GUI.Label(new Rect (0,0,90,20),"CONST: " + _arDetector.adp_constantParam.ToString("F2"));
				_arDetector.adp_constantParam = GUI.HorizontalSlider (new Rect (0,21,90,20),(float)_arDetector.adp_constantParam,-10.0f,10.0f);
				
				//BlockSize Param
				GUI.Label(new Rect (0,45,90,20),"BLOCK: " + _arDetector.adp_blockSize.ToString());
				// The slider yields a float in 3..21 and the cast truncates, so 4.9 becomes 4.
				_arDetector.adp_blockSize = (int)GUI.HorizontalSlider (new Rect (0,66,90,20),(float)_arDetector.adp_blockSize,3,21);
				
				_arDetector.adp_adaptiveMethod = (GUI.Toggle(new Rect (0,90,90,20), (_arDetector.adp_adaptiveMethod == 0) ? false : true, " Use Gaussian")) ? 1 : 0;
				_arDetector.adp_invert = GUI.Toggle(new Rect (0,125,90,20),_arDetector.adp_invert," Invert");
				
				_arDetector.mirrorDisplay = GUI.Toggle (new Rect (0,160,90,20),_arDetector.mirrorDisplay," Mirror");
			}
			GUI.EndGroup();
			
			GUI.EndGroup();
		}
	}
}
