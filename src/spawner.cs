/*
 * Spawns pooled cops and coins, and plays radio clips as the score rises, reading the score from
 * the gameManager on the same object. Start queues the first cops with staggered delays, places
 * the first coins on fixed points, then spawns a coin every 3 seconds. Update watches the score to
 * play two one-time radio clips and to raise maxCops. A destroyed tank also calls spawn to bring
 * in its replacement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class spawner : MonoBehaviour
{
    public bool canPlayRadio;
    public Transform[] copPrefab;
    public Transform coinPrefab;
    public Transform spawnPoints;
    public Transform coinSpawnPoints;
    public int maxCops;
    public int maxCoins;
    public int coinsPooled;
    public GameObject spawnedTank;
    public AudioClip[] copSpawnSfx;
    public bool radio_1;
    public bool radio_2;
    public AudioSource _speaker;
    gameManager gameManagerScript;
    /// <summary>
    /// When above -1, the next spawnCoin uses this child index instead of a random one, and
    /// spawnCoin then resets it.
    /// </summary>
    int tempCoinSpawnPoints = -1;
    void Start()
    {
        gameManagerScript = GetComponent<gameManager>();
        for (int i = 0; i < maxCops; i++)
        {
            // The loop index is passed as the delay, so cop i appears after i seconds, and every
            // one uses the id 0 prefab.
            StartCoroutine(spawn(i,0,false));
        }
        for (int i = 0; i < maxCoins; i++)
        {
            // The first coins go on children 0 to maxCoins-1, so coinSpawnPoints needs at least
            // maxCoins children.
            tempCoinSpawnPoints = i;
            spawnCoin();
        }
        InvokeRepeating("spawnCoin", 3, 3);
    }

    void Update()
    {
        if (gameManagerScript.score > 45 && !radio_1)
        {
            radio_1 = true;
            // Integer Random.Range excludes its upper bound, so this picks clip 4 or 5.
            _speaker.PlayOneShot(copSpawnSfx[Random.Range(4, 6)]);
        }
        if (gameManagerScript.score > 170 && !radio_2)
        {
            radio_2 = true;
            _speaker.PlayOneShot(copSpawnSfx[6]);
        }
        // Only the first matching branch runs each frame, and each call raises maxCops by one
        // whatever its argument. At score 460 with maxCops 4, the first branch raises it to 5, and
        // on the next frame the second branch raises it to 6.
        if (gameManagerScript.score > 200 && maxCops < 5)
        {
            increaseCopCount(1);
        }
        else if (gameManagerScript.score > 450 && maxCops < 6)
        {
            increaseCopCount(1);
        }
        else if (gameManagerScript.score > 750 && maxCops < 7)
        {
            increaseCopCount(2);
        }
        else if (gameManagerScript.score > 1000 && maxCops < 8)
        {
            increaseCopCount(3);
        }
    }

    public IEnumerator spawn(float randomDelay, int id, bool respawned)
    {
        yield return new WaitForSeconds(randomDelay);
        if (id > 0) //if not pursuer
        {
            if (respawned) //tank is being respawned
            {
                if (canPlayRadio)
                {
                    StartCoroutine(radioCooldown());
                    _speaker.PlayOneShot(copSpawnSfx[id]);
                }
            }
            else if (id > 1)
            {
                _speaker.PlayOneShot(copSpawnSfx[id]);
            }
            else
            {
                // Id 1 plays clip 0 or 1 at random.
                _speaker.PlayOneShot(copSpawnSfx[Random.Range(0, 2)]);
            }
        }
        int randomSpawnPoint = Random.Range(0, spawnPoints.childCount);
        Vector3 pos = spawnPoints.GetChild(randomSpawnPoint).position;
        pos.y = 0;
        PoolBoss.SpawnInPool(copPrefab[id], pos, Quaternion.identity);
    }
    public void spawnCoin() 
    {
        int randomSpawnPoint = Random.Range(0, coinSpawnPoints.childCount);
        if (tempCoinSpawnPoints > -1)
        {
            randomSpawnPoint = tempCoinSpawnPoints;
        }
        Vector3 pos = coinSpawnPoints.GetChild(randomSpawnPoint).position;
        pos.y = 0;
        for (int i = 0, spawned = 1; i < spawned; i++)
        {
            // No coin is spawned while the pool already has coinsPooled coins active.
            if (PoolBoss.PoolItemInfoByName(coinPrefab.name).SpawnedClones.Count < coinsPooled)
            {
                Transform spawnedCoin = PoolBoss.SpawnInPool(coinPrefab, pos, Quaternion.Euler(0, Random.Range(0, 360), 0));
                if(i> spawned/2)
                {
                    spawnedCoin.DOMoveX(spawnedCoin.transform.position.x + (i / 2) * 5, 0);
                    spawnedCoin.DOMoveZ(spawnedCoin.transform.position.z + (i /2) * 5, 0);
                }
                else
                {
                    spawnedCoin.DOMoveX(spawnedCoin.transform.position.x + i * 5, 0);
                }
            }         
        }
        tempCoinSpawnPoints = -1;
    }
    void increaseCopCount(int copId)
    {
        maxCops += 1;
        StartCoroutine(spawn(Random.Range(0.1f, 0.5f),copId,false));
    }
    IEnumerator radioCooldown()
    {
        canPlayRadio = false;
        yield return new WaitForSeconds(Random.Range(15, 20));
        canPlayRadio = true;
    }
}
