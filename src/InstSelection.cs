/*
 * Holds one institution entry's name and optional id and shows the name in its label. On click, it
 * writes the name into a linked InputField.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/**
 * Script que acompaña a cada una de las instituciones
 */
public class InstSelection : MonoBehaviour
{
    public TextMeshProUGUI instNameText;
    public InputField clickData;
    public string instName;
    public int instId;

    public void Init(string name, int id)
    {
        instName = name;
        instId = id;
        instNameText.SetText(name);
    }

    public void Init(string name)
    {
        instName = name;
        instNameText.SetText(name);
    }

    public void Init(string name, InputField textObj)
    {
        instName = name;
        instNameText.SetText(name);
        clickData = textObj;
    }

    /// <summary>
    /// clickData is set only by the InputField overload of Init or in the Inspector.
    /// </summary>
    public void OnClick()
    {
        clickData.text = instName;
    }
}
