using UnityEngine;

public class HelpButton : MonoBehaviour {

	//Public variables
	public Texture overTexture;
	
	//Protected variables
	protected Texture _normalTexture;

	public string message;

	public GameObject messageTarget;
	
	// Use this for initialization
	void Awake () {
		// Cache the starting texture so OnMouseExit can restore it after the hover texture was
		// shown.
		_normalTexture = renderer.material.mainTexture ;

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	void OnMouseEnter(){
		renderer.material.mainTexture  = overTexture ;
	}

	void OnMouseExit(){
		renderer.material.mainTexture  = _normalTexture  ;
	}

	void OnMouseUp ()
	{
		// Sends only when both a method name and a receiver are set.
		if(message != null && messageTarget != null)
			messageTarget.SendMessage(message);
	}
}
