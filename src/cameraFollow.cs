using UnityEngine;

public class cameraFollow : MonoBehaviour {		public Transform target;
		private Vector3 offset;
		void Awake(){
				Application.targetFrameRate=60;

		}

		// Use this for initialization
		void Start () {
				// The offset is fixed once, so the camera keeps that same gap to the target
				// without turning.
				offset = target.position-transform.position;
		}

		// Update is called once per frame
		void LateUpdate(){
				transform.position = target.position-offset;
		}
}
