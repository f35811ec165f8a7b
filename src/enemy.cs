/*
 * Drives a pooled cop car. Update moves it forward at a speed rolled in Start, and FixedUpdate
 * turns it toward the player through angular velocity. Trigger contact with another cop costs this
 * car health, and contact with the player damages the player. isColliding acts as a cooldown,
 * cleared by OnTriggerExit or after one second. At zero health the car explodes, returns to
 * PoolBoss, asks the spawner for a same-type replacement, scores and reports challenge progress.
 * OnDisable restores health and visuals so the pooled object can be reused.
 */
using UnityEngine;
using System.Collections;

public class enemy : MonoBehaviour
{
    public enum type { one, two }

    Transform target;
    public type copType;
    public float speed;
    public float minSpeed;
    public float maxSpeed;
    public float rotateSpeed = 200F;
    public int health;
    public int score;
    public GameObject[] sireLights;
    public TrailRenderer[] tireTrails;
    public Transform explosionFx;
    public Transform hitFx;

    private bool isColliding;

    GameObject managerObj;
    spawner spawnerScript;
    gameManager gameManagerScript;
    fever feverScript;
    Rigidbody rb;
    int i;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        managerObj = GameObject.FindWithTag("manager");
        spawnerScript = managerObj.GetComponent<spawner>();
        gameManagerScript = managerObj.GetComponent<gameManager>();
        target = gameManagerScript.player.transform;
        // The fever script is found as the player's fourth child, so the player's child order
        // matters.
        feverScript = gameManagerScript.player.transform.GetChild(3).GetComponent<fever>();

        speed = Random.Range(minSpeed, maxSpeed);

        InvokeRepeating("animateSiren", 0.25f, 0.25f);

    }

    /// <summary>
    /// A car disabled mid-cooldown lost its reset coroutine, so it is restarted here. Trails
    /// cleared on disable get their time back 0.1 s after the car reappears.
    /// </summary>
    void OnEnable()
    {
        if (isColliding)
        {
            StartCoroutine(resetCollision());
        }
        StartCoroutine(resetTireTrails());
    }

    void OnDisable()
    {
        switch (copType)
        {
            case type.one:
                // Full health per type is 5 for one and 8 for two, matching the thresholds in
                // giveDamage.
                health = 5;
                break;
            case type.two:
                health = 8;
                break;
        }

        transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
        transform.GetChild(2).GetChild(1).gameObject.SetActive(false);

        foreach (TrailRenderer t in tireTrails)
        {
            // A negative trail time drops the trail's existing points.
            t.time = -1;
        }
    }

    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    void FixedUpdate()
    {
        // difference between where we are and where the player is
        Vector3 direction = (target.position - rb.position);
        direction.Normalize();

        // the y of the cross product tells which way to turn towards the player
        float bearing = Vector3.Cross(direction, transform.forward).y;

        // Velocity is zeroed every step so physics never moves the car. Its position comes only
        // from Translate in Update.
        rb.velocity = Vector3.zero;
        // e.g. player straight to the right: direction (1,0,0) and forward (0,0,1) give cross y of
        // -1, so the y spin is +rotateSpeed, turning right toward the player.
        rb.angularVelocity = new Vector3(0, -bearing * rotateSpeed, 0);
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isColliding)
        {
            if (other.CompareTag("Enemy"))
            {
                // Touching another cop lowers this car's own health.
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

            // giveDamage may have despawned this car, and a coroutine cannot start on an inactive
            // object.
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

                // The reset is started before the flag is set, so one coroutine runs per contact.
                if (!isColliding && gameObject.activeSelf)
                {
                    StartCoroutine(resetCollision());
                }
                isColliding = true;//it bugged me in so many ways before i left it like this for ever
            }
            else if (other.CompareTag("Player"))
            {
                other.GetComponent<playerMovement>().giveDamage();

                if (!isColliding && gameObject.activeSelf)
                {
                    StartCoroutine(resetCollision());
                }
                isColliding = true;//it bugged me in so many ways before i left it like this for ever
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (isColliding)
        {
            // Leaving a cop or the player ends the cooldown early, so the next touch hits at once.
            if (other.CompareTag("Enemy") || other.CompareTag("Player"))
            {
                isColliding = false;
            }
        }
    }

    void animateSiren()   
    {
        foreach (GameObject g in sireLights)
        {
            g.SetActive(false);
        }

        // Only the first two siren lights alternate, switching every 0.25 s.
        sireLights[i].SetActive(true);

        i++;

        if (i == 2)
        {
            i = 0;
        }
    }

    void giveDamage()
    {
        health--;

        if (copType == type.one)
        {
            // Type one: health 4 shows the first damage child, 2 swaps it for the second, and 0
            // destroys the car.
            switch (health)
            {
                case 0:
                    PoolBoss.SpawnInPool(explosionFx, transform.position, Quaternion.identity);
                    PoolBoss.Despawn(transform);
                    // The respawn and score coroutines run on the spawner and manager, not on this
                    // car, which has just been despawned.
                    spawnerScript.StartCoroutine(spawnerScript.spawn(Random.Range(0.1f, 0.5f), (int)copType, true));

                    // Removes the car from the fever proximity list so a despawned car is not
                    // still counted nearby.
                    if (feverScript.carsInProximity.Contains(transform))
                    {
                        feverScript.carsInProximity.Remove(transform);
                    }

                    // During fever, the bonus replaces the car's own score.
                    if (feverScript.isFever)
                    {
                        gameManagerScript.giveFeverBonus();
                    }
                    else
                    {
                        gameManagerScript.StartCoroutine(gameManagerScript.addScore(score));
                    }

                    // Reports the kill for both cop challenge types. saveProgress counts only the
                    // one currently active.
                    gameManagerScript.challengeManagerScript.saveProgress(0, 1);
                    gameManagerScript.challengeManagerScript.saveProgress(5, 1);
                    break;
                case 2:
                    transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
                    break;
                case 4:
                    transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
                    break;

            }
        }
        else {
            // Type two uses thresholds 6, 3 and 0 on its 8 health.
            switch (health)
            {
                case 0:
                    PoolBoss.SpawnInPool(explosionFx, transform.position, Quaternion.identity);
                    PoolBoss.Despawn(transform);
                    spawnerScript.StartCoroutine(spawnerScript.spawn(Random.Range(0.1f, 0.5f), (int)copType, true));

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
                case 3:
                    transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
                    break;
                case 6:
                    transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// After one second a contact that is still overlapping can deal damage again through
    /// OnTriggerStay.
    /// </summary>
    IEnumerator resetCollision()
    {
        yield return new WaitForSeconds(1.0f);
        isColliding = false;//it bugged me in so many ways before i left it like this for ever
    }

    IEnumerator resetTireTrails()
    {
        yield return new WaitForSeconds(0.1f);

        foreach (TrailRenderer t in tireTrails)
        {
            t.time = 1;
        }
    }
}
