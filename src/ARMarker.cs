using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.Events;


//! A class that displays an 3D model on top of the detected marker.
/*!
 This class displays an 3D model on top of the detected marker. This class
 requires a Renderer component, on itself or on a child, to be able to work.
 Currently the class implements only showing and hiding of the model.
*/
public class ARMarker : MonoBehaviour {
    private Renderer _myRenderer;
    public bool updated = false;
	
    private bool _visible = true;

    private ARDetectionResult _detectionResult;
    public ARDetectionResult oldDetectionResult { get{ return _detectionResult; } }


    private Vector3 _posLastFrame;
    private Quaternion _rotLastFrame;


    //! Assigns renderer and hides the model.
    void Start() {
        if (GetComponent<Renderer>()) {
            _myRenderer = GetComponent<Renderer>();
        } else {
            _myRenderer = GetComponentInChildren<Renderer>();
        }
        _myRenderer.enabled = false;
        _visible = false;
    }

    //! Shows the model.
    private void Show() {
        Debug.Log("SHOW");
        _visible = true;

        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers) {
            r.enabled = true;
        }
    }


    //! Hides the model.
    private void Hide() {
        Debug.Log("HIDE");
        _visible = false;

        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers) {
            r.enabled = false;
        }
    }


    //! Sets position and rotation to the model.
    //! Accepts value returned from ARRecognizer.RecognizePattern.
    public void UpdateDetectionResult(ARDetectionResult result) {
        // This overload never shows, hides or scales the model.
        if (result.detected) {
            transform.localPosition = Vector3.Lerp(transform.localPosition, result.position, .5f);
            transform.localRotation = result.rotation;
            transform.Rotate(90, 0, 0, Space.World);
        }

        _detectionResult = result;
    }


    public void UpdateDetectionResult(bool detected, Vector3 position, Quaternion rotation) {
        // Show and Hide run only when visibility actually changes.
        if (detected && !_visible) {
            Show();
        } else if (!detected && _visible) {
            Hide();
        }

        if (detected) {
            // The unscaled values are stored so that replaying them through this method applies
            // the scale only once.
            _posLastFrame = position;
            _rotLastFrame = rotation;

            // Positions are scaled by 0.03 before smoothing, so a raw (10, 0, 20) becomes (0.3, 0,
            // 0.6).
            Vector3 scale = new Vector3(0.03f, 0.03f, 0.03f);
            position.Scale(scale);

            // Each call moves halfway toward the target. Starting at 0 with a target of 0.6, the
            // model lands at 0.3, then 0.45.
            transform.localPosition = Vector3.Lerp(transform.localPosition, position, .5f);
            transform.localRotation = rotation;

            // This tilt must follow the rotation assignment, which would otherwise replace it.
            transform.Rotate(90, 0, 0, Space.World);
        }
    }


    public void UpdateUsingLastFrameResults() {
        UpdateDetectionResult(true, _posLastFrame, _rotLastFrame);
    }


}
