using UnityEngine;

public class ManualTourGUI : aiGUIBase {
	//Public variables
	public float buttonWidth = 40f;
	public float buttonHeight = 40f;

	public GUISkin skin;

	//Protected variables
	protected Rect upRect ,leftRect,rightRect,downRect;

	protected float _fov = 60f;

	void Awake () {
		// Anchored at the bottom centre and two buttons high, so it can slide up from below.
		_layout = new aiGUILayoutElement(aiGUIAligment.Bottom, new Rect(0f, 0f, Screen.width, 2f * buttonHeight));

		// Forward in the middle of the top row; left, backward and right make the bottom row.
		upRect = new Rect(buttonWidth, 0f, buttonWidth, buttonHeight);
		leftRect = new Rect(0f, buttonHeight, buttonWidth, buttonHeight);
		downRect = new Rect(buttonWidth, buttonHeight, buttonWidth, buttonHeight);
		rightRect = new Rect(2f * buttonWidth, buttonHeight, buttonWidth, buttonHeight);
	}
	
	// Update is called once per frame
	void Update () {
		 
	}


	
	protected override void DrawGUI ()
	{
		GUI.skin = skin;

		GUI.BeginGroup(_layout.drawRect);

		// Centres a group three buttons wide and two high: layout width 400 and button width 40
		// give x 140.
		Rect groupRect = new Rect(0.5f * _layout.width - 1.5f * buttonWidth,
		                          0f,
		                          3f * buttonWidth,
		                          2f * buttonHeight);
		GUI.BeginGroup(groupRect);
		
		GUI.Button(upRect,"",skin.GetStyle("ButtonForward"));
		GUI.Button(downRect,"",skin.GetStyle("ButtonBackward"));
		
		GUI.Button(leftRect,"",skin.GetStyle("ButtonLeft"));
		GUI.Button(rightRect,"",skin.GetStyle("ButtonRight"));
		
		GUI.EndGroup();

		GUI.EndGroup();


		
		               
	}
	
	protected override void UpdateTransitionProgress (float progress)
	{
		base.UpdateTransitionProgress (progress);

		// At progress 0 the panel is pushed down by its full height; at 1 it sits at y 0.
		_layout.y =  (1 - progress) * _layout.height;
	}
}
