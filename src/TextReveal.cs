/*
 * A coroutine that reveals a TextMeshPro text one more character every time seconds. The inclusive
 * bound runs from none to all, so 3 characters take 4 steps: 0, 1, 2 and 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TextReveal : MonoBehaviour
{
    public static IEnumerator Reveal(TMP_Text text, float time)
    {
        for (int i = 0; i <= text.textInfo.characterCount; i++)
        {
            text.maxVisibleCharacters = i;
            yield return new WaitForSeconds(time);
        }
    }
}
