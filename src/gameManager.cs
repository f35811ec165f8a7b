using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Runs a run: startGame sets the player and the spawner going, score and coins are counted here,
/// and gameOver ends the run when the player's health runs out.
/// </summary>
public class gameManager : MonoBehaviour
{
    public GameObject player;
    public playerMovement playerMovementScript;
    public BasicJoystick joyStickScript;
    public GameObject[] joystickController;
    public AudioSource _speaker;
    public Transform _cam;
    public challengeManager challengeManagerScript;
    public GameObject gameoverPanel;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI coinText;
    public int score;
    public int feverBonus;
    int feverMultiplier = 1;

    void Start()
    {
        coinText.text = (ES2.Exists("coins") ? ES2.Load<int>("coins") : 0).ToString();
    }

    public void startGame()
    {
        // The player's movement and the spawner start disabled in the scene; enabling the spawner
        // runs its Start, which sends the first cops and coins.
        playerMovementScript.enabled = true;
        GetComponent<spawner>().enabled = true;
        InvokeRepeating("survive", 1, 1);
    }

    void survive()
    {
        challengeManagerScript.saveProgress(1, 1);
        challengeManagerScript.saveProgress(6, 1);
    }

    public IEnumerator addScore(int amount)
    {
        score += amount;
        scoreText.text = score.ToString();
        challengeManagerScript.saveProgress(3, amount);
        challengeManagerScript.saveProgress(8, amount);
        yield break;
    }

    public IEnumerator addCoin(int amount)
    {
        int coins = (ES2.Exists("coins") ? ES2.Load<int>("coins") : 0) + amount;
        ES2.Save(coins, "coins");
        coinText.text = coins.ToString();
        yield break;
    }

    /// <summary>
    /// Each bonus of the same fever is worth one more feverBonus than the last.
    /// </summary>
    public void giveFeverBonus()
    {
        StartCoroutine(addScore(feverBonus * feverMultiplier));
        feverMultiplier++;
    }

    public void resetFeverMultiplier()
    {
        feverMultiplier = 1;
    }

    public void gameOver()
    {
        playerMovementScript.enabled = false;
        spawner spawnerScript = GetComponent<spawner>();
        spawnerScript.enabled = false;
        spawnerScript.CancelInvoke("spawnCoin");
        spawnerScript.StopAllCoroutines();
        CancelInvoke("survive");
        gameoverPanel.SetActive(true);
    }
}
