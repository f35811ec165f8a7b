/*
 * Sweeps a glow child from -offset to +offset after a random delay, then restarts itself from the
 * tween's completion callback until the component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class glowTween : MonoBehaviour {
	public Transform childGlow;
	public float offset;
	public float speed, minDelay, maxDelay;
	bool canAnimate, sweeping;

	void OnEnable(){
		// Skipped mid-sweep because that sweep's completion callback restarts the loop; starting
		// here too would run two loops.
		if (!sweeping)
			StartCoroutine (animate ());
		canAnimate = true;
	}
	void OnDisable(){
		StopAllCoroutines ();
		canAnimate = false;
	}

	IEnumerator animate(){
		childGlow.DOLocalMoveX (-offset, 0);
		yield return new WaitForSeconds (Random.Range (minDelay, maxDelay));
		sweeping = true;
		childGlow.DOLocalMoveX (offset, speed).SetEase (Ease.Linear).OnComplete(()=>
		{
			sweeping = false;
			if(!canAnimate)
				return;
			StartCoroutine(animate());
		});
	}
}
