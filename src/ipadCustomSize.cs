/*
 * Exposes a size value in the Inspector; Start does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ipadCustomSize : MonoBehaviour {
	public float size;

	void Start () {
	}
}
