using System;
using System.Runtime.InteropServices;

/// <summary>
/// Owns pinned buffers that the native side fills, and hands each pattern result views over them.
/// </summary>
public class ARDetectionResultCenter {   
    private float[] _resultDatas;       //Array of detection results data.
    private IntPtr _resultDatasPtr;

    private ARPattern[] _patterns;      //All patterns which reference center manages
    private int[] _numResultsEachPattern;       //Specifies the number of results for each specific pattern.
    private IntPtr _numResultsEachPatternPtr;
    
    public ARDetectionResultCenter(ref ARPattern[] patts)
    {
        _patterns = patts;
        // One slot for each instance of each pattern, the patterns' slots one after another.
        int numSlots = 0;
        foreach(ARPattern patt in patts)
        {
            numSlots += patt.maxInstances;
        }
        _resultDatas = new float[ARDetectionResult.RESULT_DATA_SIZE * numSlots];
        // Pinned so the address stays fixed for native writes; the handle is not kept, so the pin
        // is never released.
        _resultDatasPtr = GCHandle.Alloc(_resultDatas, GCHandleType.Pinned).AddrOfPinnedObject();
        _numResultsEachPattern = new int[patts.Length];
        _numResultsEachPatternPtr = GCHandle.Alloc(_numResultsEachPattern, GCHandleType.Pinned).AddrOfPinnedObject();
                
        int slot = 0;
        for(int i = 0 ; i < _patterns.Length ; i++)
        {
            // Each entry starts at the pattern's maxInstances as the capacity passed to native
            // code.
            _numResultsEachPattern[i] = _patterns[i].maxInstances;
            
            ARDetectionResult[] results = new ARDetectionResult[_patterns[i].maxInstances];
            for(int j = 0 ; j < _patterns[i].maxInstances ; j++)
            {
                results[j] = new ARDetectionResult(ref _resultDatas, slot++);
            }
            _patterns[i].detectionResults = results;
        }
    }

    public IntPtr resultDatasPtr { get { return _resultDatasPtr; } }
    public IntPtr numResultsEachPatternPtr { get { return _numResultsEachPatternPtr; } }

    private void UpdateDetectionResults()
    {
		//Sort all results by confidence.
		foreach(ARPattern patt in _patterns)
		{
			Array.Sort(patt.detectionResults);
		}
    }
}
