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
        int t = PlayerPrefs.GetInt("tip", 0);
        
        text.text = tips[t];

        t = (t + 1) % tips.Length;

        PlayerPrefs.SetInt("tip", t);
    }
}
