/*
 * Downloads images from a list of URLs into paired materials when the UPDATE button is pressed. It
 * also lets the bump maps of those materials be switched off and back on. Start caches each
 * material's original _BumpMap so the bump setter can restore it.
 */
using UnityEngine;
using System.Collections;

public class LoadExternalTexture : MonoBehaviour {

	//Public Variables
	public string [] imageURLs;
	public Material [] materials;
	
	//Protected variables
	protected Texture [] _bumpTextures;
	
	protected bool _bump = true;
	
	//public properties
	public bool bump {
		set{
		
			
			// Needs Start to have run, since the cached array is filled there; the setter applies
			// even when the value is unchanged.
			if(value == true){
				for(int i = 0 ; i < materials.Length; i++){
					materials[i].SetTexture("_BumpMap",_bumpTextures[i]);
				}
			}
			else
			{
				for(int i = 0 ; i < materials.Length; i++){
					materials[i].SetTexture("_BumpMap",null);
				}
			}
			_bump = value;
		}
		get{
			return _bump;
		}
	}
	
	
	// Use this for initialization
	void Start () {
		_bumpTextures = new Texture[materials.Length];
		
		for(int i = 0 ; i < materials.Length;i++){
			_bumpTextures[i] = materials[i].GetTexture("_BumpMap");
		}
		
	}
	
	void LoadAndUpdateTextures(){
		for(int i = 0 ; i < imageURLs.Length;i++){
			// URLs pair with materials by index, so imageURLs must not be longer than materials.
			StartCoroutine(LoadAndUpdateTexture(imageURLs[i],materials[i]));
		}
	}
	
	IEnumerator LoadAndUpdateTexture(string textureURL, Material material){
		
		WWW www = new WWW(textureURL);
		
		yield return www;

		if(www.error != null)
		{
			Debug.LogError("Error while loading " + textureURL + ": " + www.error);
			www.Dispose();
			yield break;
		}

		// An existing main texture is refilled in place, while a material without one gets the
		// downloaded texture.
		if(material.mainTexture != null)
			www.LoadImageIntoTexture(material.mainTexture as Texture2D );
		else
			material.mainTexture = www.texture;

		Debug.Log("Reload textures");
		www.Dispose();
		
		
	}

	void OnGUI(){
		Rect groupRect = new Rect(0,0,300,300); 
		
		GUI.BeginGroup(groupRect);
		
		Rect button = new Rect(15,15,90,20);
		if(GUI.Button(button, "UPDATE")){
			LoadAndUpdateTextures();
		}
		
		GUI.EndGroup();


	}

}
