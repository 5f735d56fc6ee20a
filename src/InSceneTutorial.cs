/*
 * Shows a one-time tutorial as a series of texts typed out one character at a time. Start skips it
 * when the PlayerPrefs flag under tutorialName is 0; otherwise WaitAndShow opens the panel through
 * the Animator and ChangeText loads the first text. Update grows the visible substring and sets
 * change once the whole text is shown. ShowAllAndChange first completes a text and, on a later
 * call, moves to the next one, and after the last text the flag is saved as 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InSceneTutorial : MonoBehaviour
{
    public string tutorialName;

    [TextArea]
    public string[] tutorialTexts;

    public Text txtUI;
    public Animator anim;
    public TextMeshProUGUI textUI;
    public float timePerCharacter = 0.08f;
    int phaseCount;

    bool showText, showAllText;
    bool change;

    float t;

    string fraseActual;
    int counter;

    public bool buscarMensajes = true;

    private void Start()
    {
        txtUI.text = string.Empty;

        if (buscarMensajes)
        {
            TriviaControl.singleton.Messages();
        }
        // A missing key defaults to 1, so the tutorial keeps appearing until it has been finished
        // once.
        if (PlayerPrefs.GetInt(tutorialName, 1) == 0)
        {
            Destroy(gameObject);
        }

        if (!anim)
        {
            anim = GetComponent<Animator>();
        }

        StartCoroutine(WaitAndShow(.5f));
    }

    void Update()
    {
        if (showText)
        {
            t += Time.deltaTime;

            // A skip request shows the rest of the text at once and marks it complete, so the next
            // ShowAllAndChange advances.
            if (showAllText)
            {
                showAllText = false;
                change = true;
                counter = fraseActual.Length;
                txtUI.text = fraseActual.Substring(0, counter);
                t = 0f;
            }
            else if (t > timePerCharacter && textUI.maxVisibleCharacters != textUI.textInfo.characterCount && counter < fraseActual.Length)
            {
                counter++;
                txtUI.text = fraseActual.Substring(0, counter);
                t = 0f;
            }
            else if (counter >= fraseActual.Length)
            {
                change = true;
            }
        }
    }

    public void ChangeText()
    {
        // phaseCount counts texts already started, so with 3 texts the fourth call ends the
        // tutorial, saves the flag and removes the object 5 seconds after the hide animation is
        // triggered.
        if (phaseCount == tutorialTexts.GetLength(0))
        {
            PlayerPrefs.SetInt(tutorialName, 0);

            anim.SetBool("Show", false);

            Destroy(gameObject, 5f);
        }
        else
        {
            counter = 0;
            fraseActual = tutorialTexts[phaseCount];
            showText = true;
            phaseCount++;
        }
    }

    /// <summary>
    /// The 1.2 s wait after opening the panel gives the show animation time before the first text
    /// starts typing.
    /// </summary>
    IEnumerator WaitAndShow(float delay)
    {
        yield return new WaitForSeconds(delay);

        anim.SetBool("Show", true);

        yield return new WaitForSeconds(1.2f);

        ChangeText();
    }

    /// <summary>
    /// While a text is still typing this only requests the full text; once change is set, the call
    /// clears it and loads the next text.
    /// </summary>
    public void ShowAllAndChange()
    {
        if (change)
        {
            change = false;
            ChangeText();
        }
        else
            showAllText = true;
    }
}
