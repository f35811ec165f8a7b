/*
 * Tweens the Image's color back and forth between colors 0 and 1, half a second each.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class growOverlay : MonoBehaviour {
	public Color[] colors;
	Image image;
	int i;

	void Start () {
		image = GetComponent<Image> ();
		animate ();
	}
	
	void animate(){
		image.DOColor (colors [i], 0.5f).OnComplete (animate);
		i++;
		if (i == 2) {
			i = 0;
		}
	}
}
