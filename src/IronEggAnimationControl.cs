using UnityEngine;
using System.Collections;

public class IronEggAnimationControl : MonoBehaviour {
	//Protected variables
	protected Vector3 _posLastFrame;
	
	protected bool _inDelay ;
	

	// Use this for initialization
	void Start () {
		_posLastFrame = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Last frame's position in local space; negative z means the object moved forward along
		// its own z axis.
		Vector3 movingV = transform.InverseTransformPoint(_posLastFrame);
		
		Vector3 deltaMoving = transform.position - _posLastFrame;
		
		
		_posLastFrame = transform.position;
		
		// Forward movement above 0.075 units in one frame starts walking: moving 0.1 forward gives
		// z -0.1.
		if(movingV.z < -0.075){
			if(!animation.IsPlaying("walk")){
				animation.CrossFade("walk");
				StopCoroutine("DelayAndStand");
				_inDelay = false;
			}
		}
		else
		{
			// _inDelay keeps a new stand delay from starting every frame.
			if(!animation.IsPlaying("stand") && !_inDelay){
				Debug.Log("Start Stand!!");
				
				// Started by name, so that StopCoroutine("DelayAndStand") can stop it.
				StartCoroutine("DelayAndStand", 1.5f);
				
			}
		}
		
		
	}
	
	IEnumerator DelayAndStand(float delay ){
		_inDelay = true;
		yield return  new WaitForSeconds(delay);
		
		animation.CrossFade("stand");
		_inDelay = false;
	}
}
