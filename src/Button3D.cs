/*
 * Switches a 3D button's material texture between normal, over and down states from Unity mouse
 * events. It tracks whether the pointer is inside, so a release shows the right state.
 */
using UnityEngine;

[RequireComponent(typeof(Material))]
public class Button3D : MonoBehaviour {
	
	//Public variables
	public Texture textureOver;
	public Texture textureDown;
	public Texture textureNormal;
	
	//Protected variables
	protected bool mouseIn ;
	
	// Use this for initialization
	void Start () {
		
		




		
		// With no normal texture assigned, the material's current texture becomes the normal
		// state; otherwise the assigned one is applied at start.
		if(textureNormal == null){

			if(renderer.material.mainTexture != null)
			{
				textureNormal = renderer.material.mainTexture;
			}

			else
			{
		
				Debug.LogError("No normal texture for button 3d!");
			}


		}else
		{
			
			renderer.material.mainTexture = textureNormal;
			
		}
		
	}
	
	
	void OnMouseEnter(){
		renderer.material.mainTexture = textureOver;
		
		mouseIn = true;
	}
	
	void OnMouseDown(){
		renderer.material.mainTexture = textureDown;
	}
	
	void OnMouseUp(){
		
		
		// Releasing while still over the button returns to the hover look; releasing elsewhere
		// restores the normal look.
		if(mouseIn){
			renderer.material.mainTexture = textureOver;
		}else
		{
			renderer.material.mainTexture = textureNormal;
		}
		
	}
	
	void OnMouseExit(){
		renderer.material.mainTexture = textureNormal;
		mouseIn =false;
	}
	
	
}
