/*
 * Drives marker detection through the native ARToolkit plugin. Once WebcamSelected receives a
 * webcam, prepareARToolkit initializes the toolkit at the detection size, loads each pattern file
 * in array order, sizes shared result buffers and starts the detection coroutine. Each cycle of
 * that coroutine runs one detection pass with adaptive or fixed thresholding. It then queries the
 * results for each pattern by index and hands them to that pattern's UpdateDetectionResult,
 * waiting 1/detectionFPS seconds between cycles. The adp_ fields are read fresh on every cycle, so
 * changes to them take effect on the next pass.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class ARDetector : MonoBehaviour 
{		
	[DllImport("UnityMixar", EntryPoint="initARToolkit")]
	private static extern bool initARToolkit(string camparamPath, int detectionWidth, int detectionHeight);
	
	[DllImport("UnityMixar",EntryPoint="loadPattern")]
	private static extern bool loadPattern(string patternPath);

	[DllImport("UnityMixar",EntryPoint="detectPatterns")]
	private static extern int detectPatterns(int threshold);

	[DllImport("UnityMixar",EntryPoint="detectPatternsUsingAdaptiveThreshold")]
	private static extern int detectPatternsUsingAdaptiveThreshold(int blockSize, float constantParam, int adaptiveMethod, bool invert);

	[DllImport("UnityMixar",EntryPoint="getDetectionResultsByID")]
	private static extern int getDetectionResultsByID(int id, double minCF, int maxResults, float width, float height, [In, Out] double[] confidences, IntPtr positions, IntPtr rotations, IntPtr centers, IntPtr vertexs);

	[DllImport("UnityMixar",EntryPoint="cleanupARToolkit")]
	private static extern void cleanupARToolkit();
	
	public string camparamPath = "data/camera_para.dat";
	public ARPattern[] patterns;
	
	public int detectionFPS = 20;
	public int detectionResolution;

    //enable adaptive threshold
    public bool useAdpativeThreshold = true;
    public int adp_blockSize = 3;
    public float adp_constantParam = 5.0f;
    public int adp_adaptiveMethod = 0;
    public bool adp_invert = false;
	
	private Webcam _webcam;
	protected bool _mirrorDisplay;
    public bool mirrorDisplay {
        set { _mirrorDisplay = value; }
        get { return _mirrorDisplay; }
    }

	private double[] resultConfidences;
	private Vector3[] resultPositions;
	private Quaternion[] resultRotations;
	private Vector2[] resultCenters;
	private Vector2[] resultVertexs;
	
	//Time delay for each update
	private float _detectionDelay;

    // Getter

    public Webcam webcam { get { return _webcam; } }

    public int detectionImageWidth
    {
        get { return detectionResolution; }
    }

    //Height keeps the aspect ratio of the webcam image.
    public int detectionImageHeight
    {
        // Integer math: a detectionResolution of 320 with a 640×480 webcam gives 320*480/640 =
        // 240, and any remainder is dropped. A webcam must already be set.
        get { return (detectionResolution * _webcam.height) / (webcam.width); }
    }


    void OnApplicationQuit()
    {
        cleanupARToolkit();
    }

    private void WebcamSelected(Webcam webcamSelected)
    {
        _webcam = webcamSelected;
        prepareARToolkit();
    }

    private void prepareARToolkit()
    {
		//ARToolkit is prepared only after a webcam has been selected, so the detection size is known.
		if (initARToolkit(camparamPath, this.detectionImageWidth, this.detectionImageHeight))
		{
			Debug.Log("ARToolkit init successfully.");
		}
		else
		{
			throw new UnityException("ARToolkit failed to init");
		}
        if (patterns != null && patterns.Length > 0)
        {
			// Every pattern's query reuses the same buffers, so they must hold the largest
			// maxInstances of any pattern, with at least one entry.
			int maxResultsPerCall = 1;
			//Assign pattern files.
            for (int i = 0; i < patterns.Length; i++)
            {
                if (!loadPattern(patterns[i].path))
                {
                    throw new UnityException("FAIL to load pattern: " + patterns[i].path);
                }
				if(patterns[i].maxInstances > maxResultsPerCall)
				{
					maxResultsPerCall = patterns[i].maxInstances;
				}
				Debug.Log("Pattern loaded: " + patterns[i].path);
            }
			resultConfidences = new double[maxResultsPerCall];
			resultPositions = new Vector3[maxResultsPerCall];
			resultRotations = new Quaternion[maxResultsPerCall];
			resultCenters = new Vector2[maxResultsPerCall];
			// Four 2D vertices per result.
			resultVertexs = new Vector2[maxResultsPerCall*4];
			Debug.Log("[ARToolkit READY]");
			// For example, a detectionFPS of 20 gives a wait of 0.05 seconds.
			_detectionDelay = 1 / (float)detectionFPS;
			StartCoroutine(detection());
        }
		else
		{
			throw new UnityException("No pattern files specified!");
		}
    }
	
	private IEnumerator detection()
	{
		// Runs until the coroutine is stopped, for example when this component's object is
		// destroyed or deactivated.
		while(true)
		{
			//Make single detection.
			int detected = useAdpativeThreshold ? detectPatternsUsingAdaptiveThreshold(adp_blockSize, adp_constantParam, adp_adaptiveMethod, adp_invert) : detectPatterns(100);
			for(int i = 0; i < patterns.Length; i++)
			{
				// The pattern's array index serves as the native pattern id, which lines up
				// because the patterns were loaded in that same order. A minimum confidence of 0
				// returns every candidate, and the pattern's own minConfidence filter is applied
				// afterwards inside UpdateDetectionResult.
				int foundMarkers = getDetectionResultsByID(i, 0.0, patterns[i].maxInstances, patterns[i].width, patterns[i].height,
					resultConfidences, Marshal.UnsafeAddrOfPinnedArrayElement(resultPositions, 0), Marshal.UnsafeAddrOfPinnedArrayElement(resultRotations,0),
					Marshal.UnsafeAddrOfPinnedArrayElement( resultCenters,0), Marshal.UnsafeAddrOfPinnedArrayElement(resultVertexs,0));
				patterns[i].UpdateDetectionResult(foundMarkers, resultConfidences, resultPositions, resultRotations);
			}
			
			yield return new WaitForSeconds(_detectionDelay);
		}
	}

    void OnGUI()
    {
	}
}
