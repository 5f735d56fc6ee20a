/*
 * Shortly after Start, reads the sibling text as an integer and replaces any value below 2 with 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class NumberInTextClamp : MonoBehaviour
{
    private TextMeshProUGUI text;
    // Start is called before the first frame update
    void Start()
    {
        if (GetComponent<TextMeshProUGUI>())
        {
            text = GetComponent<TextMeshProUGUI>();
            StartCoroutine(Check());
        }
    }

    private IEnumerator Check()
    {
        yield return new WaitForSeconds(0.05f);
        // The text must hold a plain integer by now, or int.Parse throws. For example, "1" becomes
        // "0" and "5" stays.
        int number = int.Parse(text.text);
        if (number < 2)
        {
            text.text = "0";
        }
    }
}
