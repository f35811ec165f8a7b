/*
 * Drives a fever mode from objects tagged "Enemy" inside this object's trigger collider. Trigger
 * enter and exit events keep a list of nearby cars, and each frame Update fills the bar while that
 * list is non-empty and drains it otherwise. A full bar calls toggleFever(true) and an empty one
 * calls toggleFever(false), every frame the bar stays at either end. toggleFever acts only when
 * bloom intensity sits exactly at the other end value (0.5 when off, 1 when on).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Kirnu;

public class fever : MonoBehaviour
{
    public bool isFever;
    public float fillSpeed;
    public Image barImage;
    public Image rangeCircle;
    public MarvelousBloom bloomScript;
    private AudioSource[] bgm;
    public gameManager gameManagerScript;
    public AudioClip[] feverSfx;
    public AudioSource _speaker;
    public MeshRenderer gridMat;
    public Color feverGridColor;
    public GameObject feverOverlay;

    public List<Transform> carsInProximity = new List<Transform>();

    private void Start()
    {
        checkHardware();
        // Later indexing reads elements 2 and 3, so the music object needs at least four
        // AudioSources.
        bgm = bgmusic.instance.GetComponents<AudioSource>();
    }

    private void Update()
    {
        if (carsInProximity.Count>0)
        {
            barImage.fillAmount += fillSpeed * Time.deltaTime;
            if (barImage.fillAmount >= 1)
            {
                toggleFever(true);
            }
        }
        else
        {
            // Drains at two thirds of the fill rate: with fillSpeed 0.3 the bar fills in about 3.3
            // s and empties in 5 s.
            barImage.fillAmount -= (fillSpeed/1.5f) * Time.deltaTime;
            if (barImage.fillAmount <= 0)
            {
                toggleFever(false);
            }
        }
    }

    public void toggleFever(bool on)
    {
        isFever = on;
        if(isFever)
        {
            // Mid-tween values match neither 0.5 nor 1, so repeated calls during the tween do
            // nothing.
            if(bloomScript.intensity == 0.5f)
            {
                DOTween.To(() => bloomScript.intensity, x => bloomScript.intensity = x, 1, 0.5f);
                gameManagerScript.giveFeverBonus();
                gameManagerScript._cam.DOPunchPosition(new Vector3(1.3f, 1.3f, 1.3f), 0.5f).OnComplete(() =>
                {
                    // A zero-strength punch is started once the first punch finishes.
                    gameManagerScript._cam.DOPunchPosition(Vector3.zero, 0, 10, 1, false);
                });
                bgm[2].volume = 0;
                bgm[3].volume = 0.08f;
                _speaker.PlayOneShot(feverSfx[0]);
                gridMat.material.DOColor(feverGridColor, "_Color", 0.2f);
                feverOverlay.SetActive(true);
                gameManagerScript.challengeManagerScript.saveProgress(4, 1);
                gameManagerScript.challengeManagerScript.saveProgress(9, 1);
            }
        }
        else
        {
            if (bloomScript.intensity == 1)
            {
                DOTween.To(() => bloomScript.intensity, x => bloomScript.intensity = x, 0.5f, 0.5f);
                gameManagerScript.resetFeverMultiplier();
                gridMat.material.DOColor(Color.black, "_Color", 0.2f);
                feverOverlay.SetActive(false);
                bgm[3].volume = 0;
                bgm[2].volume = 0.08f;
                _speaker.PlayOneShot(feverSfx[1]);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The Contains check keeps one entry per car, so a single exit fully removes it.
        if(other.CompareTag("Enemy") && !carsInProximity.Contains(other.transform))
        {
            carsInProximity.Add(other.transform);
            rangeCircle.DOFade(0.38f, 0.2f);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Enemy"))
        {
            carsInProximity.Remove(other.transform);
            if(carsInProximity.Count==0)
            {
                rangeCircle.DOFade(0, 0.2f);
            }
        }
    }

    public void resetFever()
    {
        // Clearing first means the next Update drains the bar instead of refilling it.
        carsInProximity.Clear();
        toggleFever(false);
    }
    public void checkHardware()
    {
    }
}
