/*
 * Moves a chaser forward each frame while physics yaws it toward the player, found through the
 * manager-tagged object. It keeps a spotlight aimed at the player and lowers its volume six
 * seconds after enabling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class helicopter : MonoBehaviour {
	Transform target;
	public float speed, rotateSpeed;
	public Transform spotLight;
	GameObject managerObj;
	gameManager gameManagerScript; 

	Rigidbody rb;
	AudioSource _speaker;

	void Start () {
		rb = GetComponent<Rigidbody> ();
		managerObj = GameObject.FindWithTag ("manager");
		gameManagerScript = managerObj.GetComponent<gameManager> ();
		target = gameManagerScript.player.transform;
		_speaker = GetComponent<AudioSource> ();
	}
	void OnEnable(){
		StartCoroutine (setVolume ());
	}

	IEnumerator setVolume(){
		yield return new WaitForSeconds (6);
		// DOFade tweens the AudioSource volume down to 0.05 over one second.
		_speaker.DOFade (0.05f, 1);
	}

	void Update () {
		transform.Translate (Vector3.forward * speed * Time.deltaTime);
		spotLight.LookAt (target);
		Vector3 eulerRotation = spotLight.localEulerAngles;
		// localEulerAngles reports 0–360, so a slightly raised pitch such as 350 clamps to 90, not
		// 70.
		eulerRotation.x = Mathf.Clamp (eulerRotation.x, 70, 90);
		spotLight.localEulerAngles = eulerRotation;
	}

	void FixedUpdate () {
		Vector3 direction = target.position - rb.position;
		direction.Normalize ();
		// Example: facing +z with the target at +x gives a y of -1, so angular velocity y becomes
		// +rotateSpeed and it yaws right.
		float angleToTarget = Vector3.Cross (direction, transform.forward).y;
		// Velocity is zeroed because movement comes from Translate in Update; the rigidbody only
		// turns.
		rb.velocity = Vector3.zero;
		rb.angularVelocity = new Vector3 (0, -angleToTarget * rotateSpeed, 0);
	}
	void OnTriggerEnter(Collider other){
	}

	void OnTriggerExit(Collider other){
	}
}
