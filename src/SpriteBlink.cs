/*
 * Blinks a sprite a set number of times. Each blink fades from color1 to color2 over blinkTime and
 * back over another blinkTime, then counts itself; a blinkQuantity of zero means no blinking.
 */
using UnityEngine;

public class SpriteBlink : MonoBehaviour
{
    public Color color1;
    public Color color2;
    public float blinkTime;
    public int blinkQuantity;
    public SpriteRenderer sprite;

    bool isOn;
    float t1;
    float t2;
    int blinkCount;

    void Start()
    {
        // Falls back to this object's own SpriteRenderer when none is assigned.
        if(sprite == null && GetComponent<SpriteRenderer>())
        {
            sprite = GetComponent<SpriteRenderer>();
        }   
    }

    void Update()
    {
        if (isOn)
        {
            if (t1 < blinkTime)
            {
                sprite.color = Color.Lerp(color1, color2, t1 / blinkTime);
                t1 += Time.deltaTime;
            }
            else if (t2 < blinkTime)
            {
                sprite.color = Color.Lerp(color2, color1, t2 / blinkTime);
                t2 += Time.deltaTime;
            }
            else
            {
                // After a blink is counted, the next one starts on the following frame while the
                // count is below blinkQuantity.
                blinkCount++;
                isOn = false;
                t1 = t2 = 0;
            }
        }
        else
        {
            if (blinkCount < blinkQuantity)
            {
                isOn = true;
            }
        }
    }
}
