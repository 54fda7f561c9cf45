/*
 * Shows a webcam picture split across the two materials of this renderer, with one power-of-two
 * texture for each half of the image, once a Webcam arrives through WebcamSelected. A coroutine
 * then repeats a four-stage cycle: it reads both colour buffers from the webcam, copies each
 * buffer into its texture, then uploads both, pausing about a quarter of a video frame between
 * stages.
 */
using UnityEngine;
using System.Collections;

public class WebcamDisplayer : MonoBehaviour {
	
	public int videoFPS = 20;

	Webcam _webcam;
	Texture2D[] _textures;
	TextureColors[] _textureColors;
	float _processDelay;
	int _process;

	void Start() {
		if (this.renderer.materials.Length != 2) {
			Debug.LogError("WebcamDisplayer need 2 and ONLY 2 materials that define the Left & Right plane materials!");
		}
		Application.targetFrameRate = 60;
        Debug.Log("Application.targetFrameRate has changed to 60 for better performance");
	}

	void WebcamSelected(Webcam webcamSelected) {
		if (webcamSelected != null) {
			// assign webcam
			_webcam = webcamSelected;

			// create textures
			int webcamHalfWidth = _webcam.width / 2;
			int webcamPow2Width = findNearestPow2(webcamHalfWidth);
			int webcamPow2Height = findNearestPow2(_webcam.height);
			_textures = new Texture2D[2];
			_textureColors = new TextureColors[2];
			for (int t = 0; t < 2; t++) {
				_textures[t] = new Texture2D(webcamPow2Width, webcamPow2Height, TextureFormat.RGB24, false);
				_textures[t].filterMode = FilterMode.Point;
				this.renderer.materials[t].mainTexture = _textures[t];
				// Scales the padded texture so only the filled part shows, e.g. a 640x480 webcam
				// gives 320/512 = 0.625 by 480/512 = 0.9375.
				this.renderer.materials[t].mainTextureScale = new Vector2((float)webcamHalfWidth / (float)webcamPow2Width, (float)_webcam.height / (float)webcamPow2Height);
				_textureColors[t] = new TextureColors(webcamPow2Width, webcamPow2Height);
			}

			// start capture
			_processDelay = 1f / videoFPS/ 4f;
			_process = 0;
			StartCoroutine(CaptureWebcam());
		}
	}
	
	/// <summary>
	/// Returns the smallest power of two not below value, e.g. 320 gives 512, and 1 or less gives
	/// 1.
	/// </summary>
	private static int findNearestPow2(int value) {
		int n = 1;
		while (n < value) n *= 2;
		return n;
	}
	
	private IEnumerator CaptureWebcam() {
		while (true) {
			yield return 0;
			switch (_process) {
				case 0:
					_webcam.UpdateVideoImageColors2(_textureColors[0].ptr, _textureColors[1].ptr);
					break;
				case 3:
					_textures[0].Apply();
					_textures[1].Apply();
					break;
				default:
					// Stage 1 fills texture 0 and stage 2 fills texture 1.
					int textureIndex = _process - 1;
					_textures[textureIndex].SetPixels(0, 0, _webcam.width / 2, _webcam.height, _textureColors[textureIndex].colors);
					break;
			}
			
			_process++;
			if (_process > 3) {
				_process = 0;
			}
			// Subtracts the last frame time from the stage delay, clamped at zero.
			yield return new WaitForSeconds(Mathf.Max(0f, _processDelay - Time.deltaTime));
		}
	}
}
