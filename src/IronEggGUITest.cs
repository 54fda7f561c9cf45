/*
 * Fills the whole screen with the background texture on every GUI pass, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]

public class IronEggGUITest : MonoBehaviour {
	//Public 
	public Texture2D background;

	void OnGUI(){
		Rect r = new Rect(0f,0f, Screen.width, Screen.height);

		GUI.DrawTexture(r,background);
	}
}
