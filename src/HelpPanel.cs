/*
 * Keeps a help panel hidden at start by turning every child renderer off together. It plays its
 * animation on click only while visible, and draws a hover image beside the cursor.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour {
	//Public variables
	public Texture overTexture;



	
	//Protected variables
	protected bool _visible;
	
	protected bool _mouseOver = false; 
	
	// Use this for initialization
	void Awake () {
		Hide();

		_visible = false;

	
	}

	void Stop(){
		animation.Stop();
	}


	/// <summary>
	/// Plays the animation only while the panel is hidden.
	/// </summary>
	void TryTransitionIn(){
		if(_visible)
			return;

		animation.Play();
	}

	void Show(){
		
		Debug.Log("SHOW");
		_visible = true;
		
		Renderer [] rs =   GetComponentsInChildren<Renderer>();
		
		
		foreach(Renderer r in rs){
			r.enabled = true ;
		}
		
	}
	
	
	void Hide(){
		Debug.Log("HIDE");
		_visible = false;
		Renderer [] rs = GetComponentsInChildren<Renderer>();
		
		
		foreach(Renderer r in rs){
			r.enabled = false ;
		}
	}

	void OnMouseDown(){
		if(!_visible)
			return;

		animation.Play ();
	}

	void OnMouseEnter(){
		_mouseOver = true;
	}

	void OnMouseExit(){
		_mouseOver = false;
	}

	void OnGUI(){
		if(_visible && _mouseOver){
			// GUI y runs down from the top while mouse y runs up, hence Screen.height minus y;
			// e.g. screen 600, mouse y 100 and texture height 40 give 600 - 100 - 20 + 8 = 488.
			Rect r = new Rect (Input.mousePosition .x, Screen.height - Input.mousePosition .y - overTexture.height  * 0.5f + 8f,	overTexture.width,	overTexture.height );
			
			GUI.DrawTexture(r,overTexture);
		}
	}
}
