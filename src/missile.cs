/*
 * Steers a pooled missile toward the player and arms its collider after half a second. When it
 * hits the player or lifeTime elapses, it explodes, despawns through PoolBoss and has an active
 * tank fire the next missile.
 */
using System.Collections.Generic;
using UnityEngine;

public class missile : MonoBehaviour {

	Transform target;
	public float speed;
	public Transform explosionFx;
	public float rotateSpeed = 200f;
	public BoxCollider bcol;
	public float lifeTime;
	GameObject managerObj;
	gameManager gameManagerScript;
	spawner spawnerScript;
	fever feverScript;

	Rigidbody rb;

	void Start () {
		rb = GetComponent<Rigidbody> ();
		managerObj = GameObject.FindWithTag ("manager");
		gameManagerScript = managerObj.GetComponent<gameManager> ();
		spawnerScript = managerObj.GetComponent<spawner> ();
		target = gameManagerScript.player.transform;
		// The fever component on the player's fourth child tracks nearby objects in
		// carsInProximity, which this missile leaves when it ends.
		feverScript = gameManagerScript.player.transform.GetChild (3).GetComponent<fever> ();
	}

	void OnEnable(){
		// Both timers restart on each spawn from the pool; the collider arms 0.5 seconds in.
		Invoke ("enableBCol", 0.5f);
		Invoke ("giveDamage", lifeTime);
	}

	void OnDisable(){
		bcol.enabled = false;
		// Cancels the pending lifetime call so it cannot fire after a despawn.
		CancelInvoke ("giveDamage");
	}

	void Update () {
		transform.Translate (Vector3.forward * speed * Time.deltaTime);
	}

	void FixedUpdate () {
		Vector3 direction = target.position - rb.position;
		direction.Normalize ();
		float angleToTarget = Vector3.Cross (direction, transform.forward).y;
		rb.velocity = Vector3.zero;
		rb.angularVelocity = new Vector3 (0, -angleToTarget * rotateSpeed, 0);
	}

	void OnTriggerEnter(Collider other){
		if (other.CompareTag ("Player")) {
			other.GetComponent<playerMovement> ().giveDamage ();
			giveDamage ();
		}
	}

	void enableBCol(){
		bcol.enabled = true;
	}

	void giveDamage(){
		// Runs only while active, so a second trigger from a hit or the timer after despawning
		// does nothing.
		if (gameObject.activeSelf) {
			if (feverScript.carsInProximity.Contains (transform))
				feverScript.carsInProximity.Remove (transform);
			PoolBoss.SpawnInPool (explosionFx, transform.position, Quaternion.identity);
			PoolBoss.Despawn (transform);
			// The next missile launches only while the spawned tank is active.
			if (spawnerScript.spawnedTank.activeSelf) {
				spawnerScript.spawnedTank.GetComponent<tank> ().spawnMissile ();
			}
		}
	}
}
