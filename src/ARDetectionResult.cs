/*
 * Reads one detection result as a view into a shared float array, in which result n owns the 18
 * floats starting at 18·n: confidence at 0, position at 1–3, rotation at 4–7, 2D center at 8–9 and
 * vertex values at 10–17. For n = 2 the slot starts at 36, so confidence is element 36 and
 * vertexData(0) is element 46.
 */
using System;
using UnityEngine;

//Representation class of an detection result
public class ARDetectionResult : IComparable
{
	public const int RESULT_DATA_SIZE = 18;
	
	protected int _resultIndex;
	protected int _dataIndex;
	protected float[] _resultDatas;
	
	public ARDetectionResult(ref float[] datas, int index)
	{
		// Only the reference is stored, so later writes into the array show through every
		// property.
		_resultDatas = datas;
		_resultIndex = index;
		_dataIndex = RESULT_DATA_SIZE * index;
	}
	
	public float[] resultDatas { get { return _resultDatas; } }
	public bool detected { get { return confidence > 0; } }
	public float confidence { get { return _resultDatas[_dataIndex]; } }
	public Vector3 position { get { return new Vector3(_resultDatas[_dataIndex+1],_resultDatas[_dataIndex+2],_resultDatas[_dataIndex+3]); } }
	public Quaternion rotation { get { return new Quaternion(_resultDatas[_dataIndex+4],_resultDatas[_dataIndex+5],_resultDatas[_dataIndex+6],_resultDatas[_dataIndex+7]); } }
	public Vector2 center2d { get { return new Vector2(_resultDatas[_dataIndex+8],_resultDatas[_dataIndex+9]); } }
	public float vertexData(int index) { return _resultDatas[index + 10 + _dataIndex]; }
	
	public bool SameInPixelLevel(ARDetectionResult otherResult, float threshold)
	{
		// vertexData adds the vertex block's offset of 10 itself, so i runs over the eight vertex
		// values 0..7.
		for(int i = 0; i < RESULT_DATA_SIZE - 10; i++)
		{
			if(Mathf.Abs(vertexData(i) - otherResult.vertexData(i)) > threshold)
			{
				return false;
			}
		}
		return true;
	}
	
	//Implement IComparable to enable sorting by confidence.
	public int CompareTo(object obj)
	{
		if(obj is ARDetectionResult)
		{
			// This is a float comparison, so sorting puts results in ascending order of
			// confidence.
			return confidence.CompareTo((obj as ARDetectionResult).confidence);
		}
		throw new System.ArgumentException("Object is not ARDetectionResult");
	}
}
