/*
 * Fills a loading bar in three chained two-second tweens (0.3, 0.8, full), then shows the bonus
 * and menu panels and hides itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class loading : MonoBehaviour {
	public Image bar;
	public GameObject menuPanel, dailyBonusPanel;
	
	void Start () {
		bar.DOFillAmount (0.3f, 2).OnComplete(()=>{
			bar.DOFillAmount (0.8f, 2).OnComplete(()=>{
				bar.DOFillAmount (1f, 2).OnComplete(()=>{
					dailyBonusPanel.SetActive (true);
					menuPanel.SetActive (true);
					gameObject.SetActive (false);
				});
			});
		});
	}
}
