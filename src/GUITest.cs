/*
 * Draws two buttons that send TransitionIn or TransitionOut to this object and all its children.
 */
using UnityEngine;

public class GUITest : MonoBehaviour {
	void Start (){

	}

	void OnGUI(){

		Rect r = new Rect(0,0,100,20);

		if(GUI.Button(r,"Show Warn")){
			BroadcastMessage("TransitionIn");

		}

		Rect r1 = new Rect(120,0,100,20);

		if(GUI.Button(r1,"Hide Warn")){
			BroadcastMessage("TransitionOut");
			
		}
	}


}
