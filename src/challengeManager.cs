/*
 * Keeps one saved challenge in ES2 under the "challenge" key, with tags for type, max, progress,
 * completed flag, description and tries, plus a separate challengeCount. Start loads the saved
 * challenge or creates a starter one. Gameplay code reports events through saveProgress. A reached
 * goal is acted on at the next load, when the fill-bar tween finishes: challengeCompleted pays
 * coins, deletes the challenge and rolls a new one. Types 5–9 count within one run, so their
 * unfinished progress restarts at each load.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class challengeManager : MonoBehaviour
{
    public Image bar;
    public TextMeshProUGUI desc;
    public TextMeshProUGUI numberText;
    public GameObject skip;
    public GameObject fx;
    public AudioClip sfx;
    public GameObject notificationPopup;
    public GameObject challengeSkippedPopup;
    public gameManager gameManagerScript;

    private void Start()
    {
        if (ES2.Exists("challenge"))
        {
            loadProgress();
        }
        else
        {
            createChallenge(true);
        }

        advert.instance.challengeManagerScript = GetComponent<challengeManager>();
    }

    private void Update()
    {

    }

    public void saveProgress(int type, int amount)
    {
        if (ES2.Exists("challenge"))
        {
            // The stored type is the roll n (0–9), so a caller sends both 0 and 5 for a kill and
            // only the one matching the current challenge counts.
            int t = ES2.Load<int>("challenge?tag=type");

            if (t == type)
            {
                int cur = (ES2.Exists("challenge?tag=progress")) ? ES2.Load<int>("challenge?tag=progress") : 0;
                int max = ES2.Load<int>("challenge?tag=max");
                bool complete = (ES2.Exists("challenge?tag=completed")) ? ES2.Load<bool>("challenge?tag=completed") : false;

                ES2.Save(cur + amount, "challenge?tag=progress");

                // The completed flag makes the popup show only once, while progress keeps growing
                // past max.
                if (cur + amount >= max && !complete)
                {
                    ES2.Save(true, "challenge?tag=completed");
                    notificationPopup.SetActive(true);
                }
            }
        }
    }

    void loadProgress()
    {
        desc.text = ES2.Load<string>("challenge?tag=desc");

        int type = ES2.Load<int>("challenge?tag=type");
        int cur = (ES2.Exists("challenge?tag=progress")) ? ES2.Load<int>("challenge?tag=progress") : 0;
        int max = ES2.Load<int>("challenge?tag=max");
        int count = (ES2.Exists("challengeCount")) ? ES2.Load<int>("challengeCount") : 1;

        numberText.text = "Challenge " + count;

        // Unfinished one-run challenges (types 5–9) start again from zero each time progress is
        // loaded.
        if (type > 4 && cur < max)
        {
            ES2.Save(0, "challenge?tag=progress");

            cur = 0;
        }

        // Each load that ends short of the goal counts as a try. From the fifth try on, the skip
        // option appears.
        int tries = (ES2.Exists("challenge?tag=tries")) ? ES2.Load<int>("challenge?tag=tries") : 0;
        // The cast keeps the fill fractional: cur 3 and max 10 give 0.3, reached over 0.5 s after
        // a 0.75 s delay.
        bar.DOFillAmount((float)cur / max, 0.5f).OnComplete(() =>
        {
            if (cur >= max)
            {
                challengeCompleted();
            }
            else
            {
                tries++;
                ES2.Save(tries, "challenge?tag=tries");

                if (tries > 4)
                {
                    skip.SetActive(true);
                }
            }
        }).SetDelay(0.75f);
    }

    public void showRewardedAdForSkip()
    {
        advert.instance.showRewardedAd("challenge", null);
    }

    public void skipChallenge()
    {
        skip.SetActive(false);

        challengeSkippedPopup.SetActive(true);

        // Skipping runs the same completion path, so the coin reward and a new challenge follow.
        challengeCompleted();
    }

    public void challengeCompleted()
    {
        fx.SetActive(true);

        gameManagerScript._speaker.PlayOneShot(sfx);

        gameManagerScript.StartCoroutine(gameManagerScript.addCoin(10));

        // Deleting the whole key clears progress, the completed flag and tries before
        // createChallenge writes fresh values.
        ES2.Delete("challenge");
        createChallenge(false);

        // A missing count means the first challenge, so it starts at 1 and becomes 2 here.
        int count = (ES2.Exists("challengeCount")) ? ES2.Load<int>("challengeCount") : 1;
        count++;
        ES2.Save(count, "challengeCount");

        numberText.text = "Challenge " + count;
    }

    /// <summary>
    /// isNoob limits the roll to cases 0–4 (running totals). Otherwise cases 5–9 (single-run goals)
    /// can also appear.
    /// </summary>
    void createChallenge(bool isNoob)
    {
        bar.fillAmount = 0;
        int n = 0;
        if (isNoob)
        {
            n = Random.Range(0, 5);
        }
        else
        {
            n = Random.Range(0, 10);
        }

        int max = 0;
        switch (n)
        {
            case 0:
                max = Random.Range(5, 15);
                desc.text = "Destroy " + max + " cops in total";
                ES2.Save(0, "challenge?tag=type");
                break;
            case 1:
                // The int form of Random.Range excludes the top value, so this gives 100 to 200
                // seconds in steps of 10.
                max = Random.Range(10, 21) * 10;
                desc.text = "Survive for " + max + " secs in total";
                ES2.Save(1, "challenge?tag=type");
                break;
            case 2:
                max = Random.Range(2, 7) * 5;
                desc.text = "Get " + max + " coins in total";
                ES2.Save(2, "challenge?tag=type");
                break;
            case 3:
                max = Random.Range(10, 26) * 50;
                desc.text = "score " + max + " in total";
                ES2.Save(3, "challenge?tag=type");
                break;
            case 4:
                max = Random.Range(5, 11);
                desc.text = "Activate " + max + " combos in total";
                ES2.Save(4, "challenge?tag=type");
                break;
            case 5:
                max = Random.Range(10, 20);
                desc.text = "Destroy " + max + " cops in one run";
                ES2.Save(0, "challenge?tag=type");
                break;
            case 6:
                max = Random.Range(5, 11) * 10;
                desc.text = "Survive for " + max + " secs in one run";
                ES2.Save(1, "challenge?tag=type");
                break;
            case 7:
                max = Random.Range(8, 13);
                desc.text = "Get " + max + " coins in one run";
                ES2.Save(2, "challenge?tag=type");
                break;
            case 8:
                max = Random.Range(20, 51) * 10;
                desc.text = "score " + max + " in one run";
                ES2.Save(3, "challenge?tag=type");
                break;
            case 9:
                max = Random.Range(2, 6);
                desc.text = "Activate " + max + " combos in one run";
                ES2.Save(4, "challenge?tag=type");
                break;
        }

        ES2.Save(max, "challenge?tag=max");
        ES2.Save(desc.text, "challenge?tag=desc");
        // Overwrites the type saved inside the switch with n, so cases 5–9 keep their own type
        // codes.
        ES2.Save(n, "challenge?tag=type");
    }
}
