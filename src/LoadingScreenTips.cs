/*
 * Shows one loading tip per scene start, taking them in order and storing the next index in
 * PlayerPrefs under "tip".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LoadingScreenTips : MonoBehaviour
{
    [TextArea]
    public string[] tips;
    public TextMeshProUGUI text;

    void Start()
    {
        //Tip Order
        int tipIndex = PlayerPrefs.GetInt("tip", 0);
        
        text.text = tips[tipIndex];

        // Wraps around, e.g. with 4 tips index 3 becomes 0.
        tipIndex = (tipIndex + 1) % tips.Length;

        PlayerPrefs.SetInt("tip", tipIndex);
    }
}
