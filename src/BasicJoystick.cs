/*
 * Turns left-mouse drags into a steering direction. Each drag step past a DPI-scaled pixel
 * threshold eases the target transform toward facing that direction on the XZ plane. Every frame,
 * this object then eases its own rotation toward the target, so turning is smoothed twice. Start
 * must compute the threshold before Update reads it.
 */
using UnityEngine;

public class BasicJoystick : MonoBehaviour {

	//The smoothness of the remote control
	[Range(0,5)]
	public float smoothness;

	//Orientation object
	public Transform target;

	//touch control settings
	private Vector2 lastTouchPosition;
	private Vector2 currentTouchPosition;
	private int touchCount;
	private int lastTouchCount;
	private Vector2 dir;

	//The remote control responds to the default touch distance
	//Initial minimum distance for touching response
	public float defaultThreshold=1;
	/// <summary>
	/// Minimum drag in screen pixels on either axis, e.g. 160 dpi / 80 * 1 gives 2. If Screen.dpi
	/// reports 0, the threshold is 0 and every frame with the button held counts as a drag step.
	/// </summary>
	private float threshold;
	private float defaultDpi=80;

	// Use this for initialization
	void Start () {
		#region Sensitivity and touch response
		calculateThreshold();
		#endregion
	}
	
	// Update is called once per frame
	void Update () {
		#region Status control
		touchCount=Input.GetMouseButton(0) ? 1 : 0;
		if (Input.GetMouseButton(0))
		{
			// On the first held frame the anchor jumps to the cursor, so a new press never turns
			// by the gap left since the previous drag.
			if (lastTouchCount == 0)
			{
				lastTouchPosition.x = Input.mousePosition.x;
				lastTouchPosition.y = Input.mousePosition.y;
			}
			currentTouchPosition.x = Input.mousePosition.x;
			currentTouchPosition.y = Input.mousePosition.y;

			if (Mathf.Abs(currentTouchPosition.x - lastTouchPosition.x) >= threshold || Mathf.Abs(currentTouchPosition.y - lastTouchPosition.y) >= threshold)
			{
				var dragX = currentTouchPosition.x - lastTouchPosition.x;
				var dragY = currentTouchPosition.y - lastTouchPosition.y;
				dir = new Vector2(dragX, dragY);
				lastTouchPosition = currentTouchPosition;
				// Rotator runs only on frames where the drag passed the threshold, but the Slerp
				// below runs every frame and keeps easing toward the last target.
				Rotator();
			}
		}
		transform.localRotation = Quaternion.Slerp(transform.localRotation, target.localRotation, smoothness * Time.deltaTime);
		lastTouchCount = touchCount;
		#endregion
	}

	#region Operating steering
	private void Rotator()
	{
		if (dir != Vector2.zero)
		{
			float rx = dir.x;
			float rz = dir.y;
			float a = Mathf.Atan2(rz, rx);
			// e.g. dir (3,4): cos 0.6 and sin 0.8 give rx 1.8 and rz 3.2. Screen y becomes world
			// z.
			rx *= Mathf.Abs(Mathf.Cos(a));
			rz *= Mathf.Abs(Mathf.Sin(a));
			Vector3 v3Target = transform.position;
			v3Target.x += rx;
			v3Target.z += rz;
			Vector3 v3Dir = v3Target - transform.position;
			if (v3Dir != Vector3.zero)
			{
				target.localRotation = Quaternion.Slerp(target.localRotation, Quaternion.LookRotation(v3Dir), smoothness * Time.deltaTime);
			}
		}
	}
	#endregion

	#region Easing algorithm
	// Rotate to a variety of motion
	public float In (float k){
		return 1f - Mathf.Cos (k * Mathf.PI / 2);
	}

	public float Out (float k){
		return Mathf.Sin (k * Mathf.PI / 2);
	}

	public float InOut (float k){
		return 0.5f * (1 - Mathf.Cos (Mathf.PI * k));
	}
	#endregion

	#region Response to steering distance calculations
	private void calculateThreshold()
	{
		threshold = Screen.dpi / defaultDpi * defaultThreshold;
	}
	#endregion
}
