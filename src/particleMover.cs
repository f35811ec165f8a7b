/*
 * Scatters this object's child coins at random offsets, then tweens each onto coinParent after a
 * random 0–0.25 s delay; the first tween to finish returns every coin to defaultParent, hides
 * freeGift and disables this object.
 */
using DG.Tweening;
using UnityEngine;

public class particleMover : MonoBehaviour
{
    public float minX, maxX;
    public float minY, maxY;
    public Transform coinParent, defaultParent;
    public GameObject freeGift;

    public Transform[] coins;
    private void OnEnable()
    {
        // coins must already have at least childCount slots, since this loop only overwrites
        // entries.
        for (int i = 0; i < transform.childCount; i++)
        {
            coins[i] = transform.GetChild(i);
        }
        foreach (var coin in coins)
        {
            coin.localPosition = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
            // SetParent keeps the world position by default, so the random offset set under the
            // old parent carries over.
            coin.SetParent(coinParent);
            coin.DOLocalMove(Vector3.zero, 0.8f).OnComplete(() =>
            {
                foreach (var item in coins)
                {
                    item.SetParent(defaultParent);
                    if (freeGift)
                    {
                        freeGift.SetActive(false);
                    }
                    gameObject.SetActive(false);
                }
            }).SetDelay(Random.Range(0, 0.25f));
        }
    }
}
