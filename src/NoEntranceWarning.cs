/*
 * Shows a warning texture in the bottom-right corner, hidden at first. It grows in two phases as
 * its transition progresses.
 */
using UnityEngine;

public class NoEntranceWarning : aiGUIBase {
	public Texture2D warningTexture;
	// Use this for initialization
	void Start () {
		Rect r = new Rect(0,0,warningTexture.width,warningTexture.height);

		_layout = new aiGUILayoutElement(aiGUIAligment.BottomRight,r);


		visible = false;
	
	}

	protected override void UpdateTransitionProgress (float progress)
	{
		base.UpdateTransitionProgress (progress);

		// The first half widens from 0 to full at 2% height, and the second half grows the height:
		// progress 0.75 gives scaleX 1 and scaleY 0.02 + 0.98 * 0.5 = 0.51.
		float u = Mathf.Min(0.5f,progress) * 2;

		float v = 0.02f;

		if(progress > 0.5f)
			v += (1 - v) * (progress - 0.5f) * 2; 


		_layout.scaleX = u;

		_layout.scaleY = v;
	}

	protected override void DrawGUI ()
	{
		GUI.DrawTexture(_layout.drawRect,warningTexture);
	}

	
}
