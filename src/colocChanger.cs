/*
 * Every 5 to 9 seconds, with the interval chosen once at start, tweens the mesh material to a
 * random listed color over 0.25 s.
 */
using UnityEngine;
using DG.Tweening;

public class colocChanger : MonoBehaviour
{

    public Color[] colors;

    MeshRenderer mr;
    void Start()
    {
        
        mr = GetComponent<MeshRenderer>();
        InvokeRepeating("changeColor", 0f, Random.Range(5, 10));
    }

    void changeColor()
    {
        mr.material.DOColor(colors[Random.Range(0, colors.Length)], 0.25f);
    }

}
