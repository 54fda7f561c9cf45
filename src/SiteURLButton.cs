/*
 * Opens the configured url through Application.OpenURL when a NavigateToSite message reaches this
 * object.
 */
using UnityEngine;

public class SiteURLButton : MonoBehaviour {

	//Public variables
	public string url = "http://studio.example";

	 void NavigateToSite(){
		Application.OpenURL(url);
	}
}
