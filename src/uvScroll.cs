/*
 * Scrolls the mesh texture in the direction the object faces, mapping the forward x and z to the
 * offset's x and y at speed per second.
 */
using UnityEngine;

public class uvScroll : MonoBehaviour
{
    public float speed;
    public MeshRenderer mr;
    Vector2 offset;
    void Start()
    {
        offset = mr.material.mainTextureOffset;
    }
    void Update()
    {
        offset.x += transform.forward.x * speed * Time.deltaTime;
        offset.y += transform.forward.z * speed * Time.deltaTime;
        mr.material.mainTextureOffset = offset;
    }
}
