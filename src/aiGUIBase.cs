/*
 * Draws a Unity IMGUI element whose visibility fades between 0 and 1 through iTween value tweens,
 * while subclasses supply the actual drawing by overriding DrawGUI and DrawInactiveGUI. On each
 * OnGUI pass with visibility above zero, it refreshes the optional layout's draw rect, then draws
 * either the functional or the inactive form. Both transitions clear functional and tween
 * _visibility through UpdateTransitionProgress. Only a finished TransitionIn sets functional
 * again.
 */
using UnityEngine;

public class aiGUIBase : MonoBehaviour, IaiGUI {
    protected float _visibility;
    protected bool _functional;
    protected aiGUILayoutElement _layout;

    public float durationIn = 1f;
    public float durationOut = 0.5f;

    public iTween.EaseType easeIn = iTween.EaseType.easeInExpo;
    public iTween.EaseType easeOut = iTween.EaseType.easeOutExpo;

    void OnGUI()
    {
        // This stays true partway through a fade-out, so the element keeps drawing until the tween
        // reaches 0.
        if (visible)
        {
            if(_layout != null)
            {
                _layout.UpdateDrawRect();
            }

            if (functional)
            {
                DrawGUI();
            }
            else
            {
                DrawInactiveGUI();
            }
        }
    }

    public bool functional
    {
        get { return _functional; }
        set { _functional = value; }
    }

    public bool visible
    {
        get { return _visibility > 0; }
        // Any true value jumps straight to full visibility. The value goes through
        // UpdateTransitionProgress so that overrides also see the jump.
        set { _visibility = (value == false) ? 0 : 1 ; UpdateTransitionProgress(_visibility); }
    }

    public void TransitionIn()
    {
	    functional = false;
        // Stopping the running value tween keeps an interrupted fade-out and this fade-in from
        // both driving _visibility. Starting from the current _visibility lets the fade continue,
        // for example from 0.4 rather than from 0.
        iTween.Stop(gameObject, "value");
	    iTween.ValueTo(
            gameObject, iTween.Hash(
		    "time", durationIn, 
		    "from", _visibility, 
            "to", 1, 
		    "easetype", easeIn, 
            "onupdate", "UpdateTransitionProgress", 
            "oncomplete", "TransitionInComplete")
            );
    }

    public void TransitionOut()
    {
        functional = false;
        iTween.Stop(gameObject, "value");
    	iTween.ValueTo(gameObject, iTween.Hash(
    		"time", durationOut, 
		    "from", _visibility, 
            "to", 0, 
    		"easetype", easeOut, 
            "onupdate", "UpdateTransitionProgress", 
            "oncomplete", "TransitionOutComplete")	
            );
	}

    protected virtual void DrawGUI() {
        Debug.LogWarning("DrawGUI() not implemented yet!");
    }
    protected virtual void DrawInactiveGUI()
    {
        DrawGUI();
    }

    protected virtual void UpdateTransitionProgress(float progress)
    {
        // Clamping keeps values from callers or tweens inside 0..1, so visible and any override
        // see an in-range value.
        _visibility = Mathf.Clamp(progress, 0, 1);
    }

    protected virtual void TransitionInComplete()
    {
        functional = true;
    }

    protected virtual void TransitionOutComplete()
    {
    }

}
