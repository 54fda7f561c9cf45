using UnityEngine;
using System;

[Serializable]
public class ARPattern {

	public GameObject bluePrint;
	public string path = "data/";
	public float width = 50f;
	public float height = 50f;
	public float minConfidence = 0.5f;
	public int maxInstances = 1;

	private GameObject[] _markerObjects;
	public ARDetectionResult[] detectionResults;
	
	/// <summary>
	/// Marker objects are created lazily on the first update.
	/// </summary>
	public bool markerObjectsInitialized { get { return !(_markerObjects == null); } }
	
	/*
		Non-Unique (maxInstances = -1 or maxInstances > 1) not implemented yet.
    */
	public void UpdateDetectionResults()
	{
		if(!markerObjectsInitialized)
		{
			InitMarkerObjects();
		}
		
		//1. Assume that all markers will lose updating
		for(int i = 0; i < maxInstances; i++)
		{
			// Assumes maxInstances marker objects and detectionResults entries exist.
			_markerObjects[i].GetComponent<ARMarker>().updated = false;
		}
		
		int validResults = 0;
		// Hands results out in array order and stops at the first result that is not detected.
		while(validResults < maxInstances && detectionResults[validResults].detected)
		{
			//2. Give the result to markers that weren't updated and have no result from last frame
			for(int j = 0; j < maxInstances; j++)
			{
				var currentMarker = _markerObjects[j].GetComponent<ARMarker>();
				if(!currentMarker.updated)
				{
                    var currentResult = currentMarker.oldDetectionResult;
                    if (currentResult == null)
                    {
                        // Only markers with no earlier result receive one, so a marker that
                        // already has one keeps it.
                        currentMarker.UpdateDetectionResult(detectionResults[validResults]);
                    }
				}
			}
			validResults += 1;
		}
	}
	
	/*
		This methos will be called by ARDetector after every detection cycle, 
		If detection result is valid, then position Marker GameObject, 
		if not freeze Marker's transform which had before.
		(It has been done in Update()(LateUpdate()) function of inner ARMarker Class)
	*/
	public void UpdateDetectionResult(int numDetected, double[] confidences, Vector3[] positions, Quaternion[] rotations)
	{
		if(markerObjectsInitialized == false)
		{
			InitMarkerObjects();
		}
        if (maxInstances == 1)
        {
            int bestResult = -1;
            // Starting at minConfidence means results below it never win; with >=, a later equal
            // confidence wins a tie.
            double bestConfidence = minConfidence;
            for (int j = 0; j < numDetected; j ++)
            {
                if (confidences[j] >= bestConfidence)
                {
                    bestConfidence = confidences[j];
                    bestResult = j;
                }
            }
            if (bestResult != -1)
            {
                _markerObjects[0].GetComponent<ARMarker>().UpdateDetectionResult(true, positions[bestResult], rotations[bestResult]);
            }
            else
            {
                // No valid result this pass; the position and rotation passed here are
                // placeholders.
                _markerObjects[0].GetComponent<ARMarker>().UpdateDetectionResult(false, Vector3.up, Quaternion.identity);
            }
        }
        else
        {
            Debug.LogWarning("NonUnique not implemented yet!");
        }
	}

    public void UpdateUsingLastFrameResults()
    {
        if (markerObjectsInitialized == false)
        {
            InitMarkerObjects();
        }
        if (maxInstances == 1)
        {
            _markerObjects[0].GetComponent<ARMarker>().UpdateUsingLastFrameResults();
        }
        else
        {
            Debug.LogWarning("NonUnique not implemented yet!");
        }
    }
	
	public void InitMarkerObjects()
	{
		if(markerObjectsInitialized)
		{
			return;
		}
		
		//Init of all marker objects. (maxInstanceObjects)
		_markerObjects = new GameObject[maxInstances];
		for(int i = 0; i < maxInstances; i++)
		{
			_markerObjects[i] = (GameObject)UnityEngine.Object.Instantiate(bluePrint);
			// Markers are parented to the main camera, so their poses are relative to the camera.
			_markerObjects[i].transform.parent = Camera.mainCamera.transform;
		}
	}
}
