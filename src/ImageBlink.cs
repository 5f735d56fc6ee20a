/*
 * Pulses an Image from color1 to color2 and back, each half lasting blinkTime seconds, repeated
 * blinkQuantity times, then leaves it near color1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class ImageBlink : MonoBehaviour
{
    public Color color1;
    public Color color2;
    public float blinkTime;
    public int blinkQuantity;
    public Image sprite;
    bool isOn = false;
    float t1 = 0;
    float t2 = 0;
    int blinkCount = 0;

    // Start is called before the first frame update
    void Start()
    {
        if (sprite == null && GetComponent<Image>())
        {
            sprite = GetComponent<Image>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isOn)
        {
            // First half: t1/blinkTime runs from 0 to just under 1.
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
                // One pulse is finished. isOn stays false for a frame, then the else branch
                // restarts the pulse until blinkQuantity is reached.
                blinkCount += 1;
                isOn = false;
                t1 = t2 = 0;
            }
        }
        else
        {
            if (blinkCount < blinkQuantity){
                isOn = true;
            }
        }

    }

}
