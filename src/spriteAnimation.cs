using UnityEngine;
using UnityEngine.UI;

public class spriteAnimation : MonoBehaviour
{
    public Image img;
    public Sprite[] imgs;
    int i;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("animate", 0.1f, 0.1f);
    }

    void animate()
    {
        // imgs must be non-empty; the index wraps to 0 after the last sprite, giving a 10 fps
        // loop.
        img.sprite = imgs[i];
        i++;
        if (i == imgs.Length)
        {
            i = 0;
        }
    }
}
