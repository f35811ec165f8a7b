/*
 * Pooled enemy vehicle that drives forward while its rigidbody turns it toward the player, and
 * trades damage on trigger contact. Touching an Enemy-tagged collider costs this tank health, and
 * touching the Player damages the player. An isColliding flag with a one-second reset limits how
 * often either happens. At zero health it explodes, despawns, asks the spawner for a replacement
 * and awards score, and disable and enable reset its health, damage visuals and trails for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class tank : MonoBehaviour
{
    Transform target;
    public float speed;
    public int health;
    public int score;
    public TrailRenderer[] tireTrails;
    public Transform explosionFx, hitFx;
    public Transform missile;
    public Transform missileSpawnLoc;
    bool isColliding;

    GameObject managerObj;
    spawner spawnerScript;
    gameManager gameManagerScript;
    fever feverScript;

    Rigidbody rb;

    public float rotateSpeed = 200f;
    int i;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        managerObj = GameObject.FindWithTag("manager");
        spawnerScript = managerObj.GetComponent<spawner>();
        gameManagerScript = managerObj.GetComponent<gameManager>();
        target = gameManagerScript.player.transform;
        feverScript = gameManagerScript.player.transform.GetChild(3).GetComponent<fever>();
    }
    private void OnEnable()
    {
        // OnEnable runs before Start on the first activation, so the spawner is looked up here
        // when Start has not set it yet.
        if (spawnerScript == null)
        {
            managerObj = GameObject.FindWithTag("manager");
            spawnerScript = managerObj.GetComponent<spawner>();
        }
        spawnerScript.spawnedTank = this.gameObject;
        if (isColliding)
        {
            // Coroutines stop when the object is disabled, so a pending reset may never have run;
            // restarting it clears the flag a second later.
            StartCoroutine(resetCollision());
        }
        StartCoroutine(resetTireTrails());
        spawnMissile();
    }
    private void OnDisable()
    {
        // Health goes back to 12 for reuse, and giveDamage splits that into three stages of four
        // hits.
        health = 12;
        transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        foreach(TrailRenderer tr in tireTrails)
        {
            // A negative trail time clears the points left from before the despawn;
            // resetTireTrails restores it after 0.1 seconds.
            tr.time = -1;
        }
    }

    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }
    void FixedUpdate()
    {
        // get direction to target
        Vector3 direction = (target.position - rb.position).normalized;
        // find out which way that is relative to the character's facing
        float bearing = Vector3.Cross(direction, transform.forward).y;

        // The cross product's y is negative when the target lies to the right: forward (0,0,1) and
        // direction (1,0,0) give -1, so the negated value turns the tank right, and a target
        // straight ahead gives 0. Velocity is zeroed because movement comes from the Translate in
        // Update.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = new Vector3(0, -bearing * rotateSpeed, 0);
    }
    void OnTriggerEnter(Collider other)
    {
        if (!isColliding)
        {
            if (other.CompareTag("Enemy"))
            {
                giveDamage();
                isColliding = true;
                PoolBoss.SpawnInPool(hitFx, other.transform.position, Quaternion.identity);
            }
            else if (other.CompareTag("Player"))
            {
                other.GetComponent<playerMovement>().giveDamage();
                isColliding = true;
                PoolBoss.SpawnInPool(hitFx, other.transform.position, Quaternion.identity);
            }
            // A coroutine cannot start on an inactive object, and giveDamage may have just
            // despawned this one.
            if (gameObject.activeSelf)
            {
                StartCoroutine(resetCollision());
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (!isColliding)
        {
            if (other.CompareTag("Enemy"))
            {
                giveDamage();
                if (!isColliding && gameObject.activeSelf)
                {
                    StartCoroutine(resetCollision());
                }
                isColliding = true;
            }
            else if (other.CompareTag("Player"))
            {
                other.GetComponent<playerMovement>().giveDamage();
                if (!isColliding && gameObject.activeSelf)
                {
                    StartCoroutine(resetCollision());
                }
                isColliding = true;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (isColliding)
        {
            if (other.CompareTag("Enemy") || other.CompareTag("Player"))
            {
                isColliding = false;
            }
        }
    }
    void giveDamage()
    {
        health--;
        // Counting down from 12, the first damage visual turns on at 8, is swapped for the second
        // at 4, and the tank is destroyed at 0.
        switch (health)
        {
            case 0:
                PoolBoss.SpawnInPool(explosionFx, transform.position, Quaternion.identity);
                PoolBoss.Despawn(transform);
                // The replacement runs on the spawner because this object is now despawned. Id 3
                // with respawned set plays radio only when the spawner's cooldown allows it.
                spawnerScript.StartCoroutine(spawnerScript.spawn(Random.Range(0.1f, 0.5f), 3, true));
                if (feverScript.carsInProximity.Contains(transform))
                {
                    feverScript.carsInProximity.Remove(transform);
                }
                if (feverScript.isFever)
                {
                    gameManagerScript.giveFeverBonus();
                }
                else
                {
                    gameManagerScript.StartCoroutine(gameManagerScript.addScore(score));
                }
                gameManagerScript.challengeManagerScript.saveProgress(0, 1);
                gameManagerScript.challengeManagerScript.saveProgress(5, 1);
                break;
            case 4:
                transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
                break;
            case 8:
                transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                break;
        }
    }
    public void spawnMissile()
    {
        // At most one missile clone may be active across the pool.
        if (PoolBoss.PoolItemInfoByName(missile.name).SpawnedClones.Count < 1)
        {
            PoolBoss.SpawnInPool(missile, missileSpawnLoc.position, Quaternion.identity);
        }
    }
    IEnumerator resetCollision()
    {
        yield return new WaitForSeconds(1);
        isColliding = false;

    }
    IEnumerator resetTireTrails()
    {
        yield return new WaitForSeconds(0.1f);
        foreach (TrailRenderer tr in tireTrails)
        {
            tr.time = 1;
        }
    }
}
