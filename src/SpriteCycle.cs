/*
 * Scrolls a row of sprites as a looping strip. Setting position lays the sprites end to end from
 * zero and shifts each by position modulo the total width. It then wraps any that pass either end
 * and moves all of them left by offset times the width. Awake and OnValidate reset position to
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour
{
    [Range(0, 1)]
    public float offset;
    public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

    private float mPosition;
    private float totalWidth = 1f;

    public float position
    {
        get { return mPosition; }
        set
        {
            float scale = transform.localScale.x;

            mPosition = value;
            // Converts a world distance to a local one by the x scale; a zero or negative scale
            // leaves the value as given.
            if (scale > 0f) mPosition /= scale;

            Vector3 relativePos = Vector3.zero;
            totalWidth = 0f;

            // Null renderers or missing sprites are skipped: they keep their place and add no
            // width.
            for (int i = 0; i < spriteRenderers.Count; ++i)
            {
                SpriteRenderer sr = spriteRenderers[i];

                if (sr && sr.sprite)
                {
                    sr.transform.localPosition = relativePos;
                    relativePos.x += sr.sprite.bounds.size.x;
                    totalWidth += sr.sprite.bounds.size.x;
                }
            }

            // Widths 2 and 3 give totalWidth 5. Position -7 gives delta -2, because % keeps the
            // sign, so the sprite at 0 lands on -2 and wraps to 3.
            float delta = mPosition % totalWidth;

            for (int i = 0; i < spriteRenderers.Count; ++i)
            {
                SpriteRenderer sr = spriteRenderers[i];
                if (sr && sr.sprite)
                {
                    Vector3 offsetVector = sr.transform.localPosition + Vector3.right * delta;

                    if (offsetVector.x <= -sr.sprite.bounds.size.x)
                    {
                        offsetVector.x += totalWidth;
                    }
                    else if (offsetVector.x > totalWidth)
                    {
                        offsetVector.x -= totalWidth;
                    }

                    // An offset of 0.5 on a width of 5 moves every sprite 2.5 left.
                    offsetVector.x -= offset * totalWidth;

                    sr.transform.localPosition = offsetVector;
                }
            }
        }
    }

    //-------------------------------------------------------------------------------------

    private void Awake()
    {
        position = 0f;
    }

    //-------------------------------------------------------------------------------------

    void OnValidate()
    {
        position = 0f;
    }
}
