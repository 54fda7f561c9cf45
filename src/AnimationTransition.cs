/*
 * Lets only one transition run at a time on a legacy Animation component. TransitionIn or
 * TransitionOut starts playback and sets a busy flag. The matching completion call must clear that
 * flag before another transition is accepted.
 */
using UnityEngine;

public class AnimationTransition : MonoBehaviour {

	//Protected variables
	protected bool _inTransition = false ;
	
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	

	public void TransitionIn(){

		if(_inTransition){
			Debug.LogWarning("You can't do transition while in transition");
			return;
		}


		animation.Play();
		_inTransition = true;
	}


	public void TransitionOut(){

		if(_inTransition){
			Debug.LogWarning("You can't do transition while in transition");
			return;
		}


		// StopAll halts any other clip on the component before the default clip plays.
		animation.Play(PlayMode.StopAll);
		
		
		_inTransition = true;
	}


	public void TransitionInComplete(){
		animation.Stop();
		_inTransition = false;

	}
	
	public void TransitionOutComplete(){

		_inTransition = false;
	}
	
	

}
