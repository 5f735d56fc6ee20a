/*
 * Sets each PlayerPrefs integer named in tutorialNames to 1; other keys are untouched.
 */
using UnityEngine;

public class TutorialReset : MonoBehaviour
{
    public string[] tutorialNames;

    public void ResetTutorial()
    {
        for (int i = 0; i < tutorialNames.Length ; i++)
        {
            PlayerPrefs.SetInt(tutorialNames[i], 1);
        }
    }
}
