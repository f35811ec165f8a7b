using UnityEngine;

/// <summary>
/// Drives the player forward. With touch control, holding the left or right half of the screen
/// turns that way; with the joystick, BasicJoystick turns the car and this only drives.
/// </summary>
public class playerMovement : MonoBehaviour
{
    public float speed;
    public float turnSpeed;
    public int health;
    public bool usingJoystick;
    public gameManager gameManagerScript;

    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
        if (!usingJoystick && Input.GetMouseButton(0))
        {
            float side = Input.mousePosition.x < Screen.width / 2f ? -1 : 1;
            transform.rotation = Quaternion.Euler(0, side * turnSpeed * Time.deltaTime, 0) * transform.rotation;
        }
    }

    /// <summary>
    /// One health point off a hit; the run ends at zero.
    /// </summary>
    public void giveDamage()
    {
        health--;
        if (health == 0)
        {
            gameManagerScript.gameOver();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("coin"))
        {
            PoolBoss.Despawn(other.transform);
            gameManagerScript.StartCoroutine(gameManagerScript.addCoin(1));
            // Counts toward both lifetime (2) and one-run (7) coin challenges.
            gameManagerScript.challengeManagerScript.saveProgress(2, 1);
            gameManagerScript.challengeManagerScript.saveProgress(7, 1);
        }
    }
}
