using UnityEngine;

/// <summary>
/// Orbits this transform around Target in LateUpdate, so it runs after Target has moved this frame;
/// rotation and zoom carry momentum that decays once input stops.
/// </summary>
public class MouseDragOrbit : MonoBehaviour 
{

	//The script will orbit around this transform.
	public Transform Target;
	//Value of rotation speed when dragging the mouse.
	public float SpeedX = 200f;
	public float SpeedY = 100f;
	//Value of rotation speed when zooming.
	public float SpeedZoom = 1f;
	/// <summary>
	/// Pitch limits in degrees, applied after wrapping the angle into -180..180.
	/// </summary>
	public float YMinLimit = 20f;
	public float YMaxLimit = 80f;
	//Distance from target.
	public float Distance = 10f;
	public float DistanceMax = 20f;
	public float DistanceMin = 6f;
	//Acceleration value.
	public float Acceleration = 0.5f;
	//Damping value.
	public float Damping = 0.6f;

	#region PrivateVariables

	//Rotation speed variables
	private float xRotationSpeed = 0;
	private float yRotationSpeed = 0;
	private float zoomSpeed = 0; 
	//Value of speed increment.
	private float xRotationSnapSpeed;
	private float yRotationSnapSpeed;
	private float zoomSnapSpeed; 

	#endregion
	
	
	// Use this for initialization
	void Start () 
	{
		//Calculating snap speed.
		xRotationSnapSpeed = (0.001f / 100f) * SpeedX;
		// Snap thresholds scale with speed, e.g. SpeedX 200 gives 0.002 degrees per frame, below
		// which damping stops and the speed becomes exactly zero.
		yRotationSnapSpeed = (0.001f / 100f) * SpeedY;
		zoomSnapSpeed = (0.001f / 1f) * SpeedZoom;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		//If target is null, no need orbiting.
		if (Target) 
		{
			#region Zoom
			
			float zoomDelta = Input.GetAxis("Mouse ScrollWheel");
			if (zoomDelta != 0)
			{
				// Scrolling up gives a positive delta, which lowers Distance and zooms in; speed
				// accumulates over frames while the wheel keeps turning.
				zoomSpeed += (-zoomDelta * Acceleration * SpeedZoom);
			}
			else
			{
				//Damp and snap to zero.
				zoomSpeed = DampAndSnap(zoomSpeed, Damping, zoomSnapSpeed);
			}
			//WE NEED CLAMP, BECAUSE MAY ZOOM SPEED IS MINI BUT WHILE ZOOM, DISTANCE MAY BE HIGHER AND COME DISTURBANCES.
			Distance = Mathf.Clamp(Distance + zoomSpeed, DistanceMin, DistanceMax);
			
			#endregion

			// While the button is held the speed eases toward the mouse-driven target by
			// Acceleration per frame; at 0.5 it covers half the gap each frame.
			if (Input.GetMouseButton(0))
			{
				#region ZeroTime

				//We need lerping value, because while doing Damp&Snapping value is already very low.
				xRotationSpeed += (Input.GetAxis("Mouse X") * SpeedX * Time.deltaTime - xRotationSpeed ) * Acceleration ;
				yRotationSpeed += (-Input.GetAxis("Mouse Y") * SpeedY * Time.deltaTime - yRotationSpeed) * Acceleration;

				#endregion
			}
			else
			{
				//Also Damp and snap to zero.
				xRotationSpeed = DampAndSnap(xRotationSpeed, Damping, xRotationSnapSpeed);
				yRotationSpeed = DampAndSnap(yRotationSpeed, Damping, yRotationSnapSpeed);
			}
			//Find the resultant angle.
			Vector3 rotation = transform.eulerAngles; 
			// Horizontal mouse motion yaws around Y and vertical motion pitches around X.
			rotation.y += xRotationSpeed;
			rotation.x += yRotationSpeed;
			//Limit the angle.
			rotation.x = ClampAngle (rotation.x, YMinLimit, YMaxLimit);

			//Create quaternion angle
			Quaternion rotationQ = Quaternion.Euler(rotation.x, rotation.y, 0);
			
			//Result position.
			Vector3 position = rotationQ * new Vector3(0.0f, 0.0f, -Distance) + Target.position;
			
			//Assign rotation and position to final value to transform (camera).
			transform.rotation = rotationQ;
			transform.position = position;

		}
	}

	/// <summary>
	/// Multiplies by damping each frame, so with 0.6 a speed of 1 falls to 0.36 after two frames;
	/// below snapValue it becomes 0 so it never drifts forever.
	/// </summary>
	private static float DampAndSnap(float value, float damping, float snapValue)
	{
		value = Mathf.Abs(value) < snapValue ? 0 : value * damping;
		return value;
	}

	//Clamp angle.
	private static float ClampAngle (float angle, float min, float max) 
	{
		// eulerAngles reports 0..360, so 350 becomes -10 before clamping; without this a small
		// downward tilt would clamp to YMaxLimit instead of YMinLimit.
		if (angle > 180)
			angle -= 360;
		else if (angle < -180)
			angle += 360;
		return Mathf.Clamp(angle, min, max);
	}
}
