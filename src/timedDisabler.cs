/*
 * Deactivates its object delay seconds after each enable, cancelling any earlier pending call.
 */
using UnityEngine;

public class timedDisabler : MonoBehaviour
{
    public float delay;

    private void OnEnable()
    {
        CancelInvoke("disable");
        Invoke("disable", delay);
    }
    void disable()
    {
        gameObject.SetActive(false);
    }
}
