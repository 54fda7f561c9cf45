/*
 * Connects an IaiGUI target to named Messenger events. At Start, each name in the four configured
 * arrays is passed to Messenger.AddListener with a callback that runs the matching transition or
 * sets functional. Nothing is hooked up when the target is null at Start, and any of the arrays
 * may be null or empty.
 */
using UnityEngine;

public class aiGUIMessengerControllor : MonoBehaviour {

    public IaiGUI aiGUITarget;

    public string[] transitionInMessage;
    public string[] transitionOutMessage;
    public string[] functionalMessage;
    public string[] unfunctionalMessage;

    void Start()
    {
        if (aiGUITarget == null)
            return;

        if(transitionInMessage != null)
            for(int i = 0; i < transitionInMessage.Length; i++)
                Messenger.AddListener(transitionInMessage[i], new Callback(GUITransitionIn));
        if (transitionOutMessage != null)
            for (int i = 0; i < transitionOutMessage.Length; i++)
                Messenger.AddListener(transitionOutMessage[i], new Callback(GUITransitionOut));
        if (functionalMessage != null)
            for (int i = 0; i < functionalMessage.Length; i++)
                Messenger.AddListener(functionalMessage[i], new Callback(GUIFunctional));
        if (unfunctionalMessage != null)
            for (int i = 0; i < unfunctionalMessage.Length; i++)
                Messenger.AddListener(unfunctionalMessage[i], new Callback(GUIUnFunctional));

    }

    void GUITransitionIn()
    {
        aiGUITarget.TransitionIn();
    }

    void GUITransitionOut()
    {
        aiGUITarget.TransitionOut();
    }

    void GUIFunctional()
    {
        // Changes only the flag; visibility and any running tween are left as they are, so a later
        // TransitionIn completion or TransitionOut can still change it.
        aiGUITarget.functional = true;
    }

    void GUIUnFunctional()
    {
        aiGUITarget.functional = false;
    }

}
