/*
 * Scrolls the trail renderer's material texture along x by speed units per second, adding to the
 * stored offset each frame.
 */
using UnityEngine;

public class tireUv : MonoBehaviour
{
    public float speed;
    TrailRenderer tr;
    Vector2 offset;
    void Start()
    {
        tr = GetComponent<TrailRenderer>();
        offset = tr.material.mainTextureOffset;
    }
    void Update()
    {
        offset.x += speed * Time.deltaTime;
        tr.material.mainTextureOffset = offset;
    }
}
