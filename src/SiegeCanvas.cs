/*
 * Drives the siege scene's UI: the true/false question panel, the hourglass timer, the two life
 * bars, reward popups and the end panel. SiegeQuestions on the same object calls these methods and
 * starts the coroutines. Answer is the buttons' entry point, handing the choice back to
 * SiegeQuestions.CheckForAnswer. Panels open and close through Animator bools and triggers.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SiegeCanvas : MonoBehaviour
{
    [Header("QuestionRelated")]
    public TextMeshProUGUI questionText;
    public Animator questionAnim;
    public Button trueButton;
    public Button falseButton;
    public Image clockUpperSand;
    public Image clockLowerSand;

    [Header("DamageRelated")]
    public Animator lifeBarAnim;
    public Image castleLifeBar, playerLifeBar;
    public float lifebarAnimationTime = 1f;

    [Header("ItemRelated")]
    public GameObject rewardCanvas;

    [Header("EndOfGame")]
    public Animator endPanelAnim;
    public TextMeshProUGUI endText;
    public GameObject exitButton;

    void Start()
    {

    }

    public void ShowNewQuestion(string question)
    {
        questionText.text = question;
        // Re-enables the buttons that Answer or a timeout disabled for the previous question.
        questionAnim.SetBool("Show", true);

        trueButton.interactable = true;
        falseButton.interactable = true;
    }

    public void HideQuestionPanel()
    {
        questionAnim.SetBool("Show", false);
    }

    /// <summary>
    /// Each frame lerps from the bar's current fill toward the target by elapsed/total, so the bar
    /// closes most of the gap early. With 1 s, at 0.5 s that frame covers half of the remaining
    /// distance, and the loop ends when lifebarAnimationTime has passed.
    /// </summary>
    public IEnumerator ChangeLifeBarPercentage(bool isPlayerLifebar, float newPercentage)
    {
        float elapsedTime = 0f;

        if (isPlayerLifebar)
        {
            lifeBarAnim.SetTrigger("ShakePlayer");

            while (elapsedTime < lifebarAnimationTime)
            {
                playerLifeBar.fillAmount = Mathf.Lerp(playerLifeBar.fillAmount, newPercentage, (elapsedTime / lifebarAnimationTime));
                elapsedTime += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            lifeBarAnim.SetTrigger("ShakeCastle");
            while (elapsedTime < lifebarAnimationTime)
            {
                castleLifeBar.fillAmount = Mathf.Lerp(castleLifeBar.fillAmount, newPercentage, (elapsedTime / lifebarAnimationTime));
                elapsedTime += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Both buttons are disabled first so a second click cannot answer the same question again.
    /// </summary>
    public void Answer(bool trueOrFalse)
    {
        trueButton.interactable = false;
        falseButton.interactable = false;

        HideQuestionPanel();

        GetComponent<SiegeQuestions>().CheckForAnswer(trueOrFalse);
    }

    /// <summary>
    /// The two fills move linearly in opposite directions, e.g. with 10 s, at 2.5 s the upper sand
    /// is 0.75 and the lower 0.25.
    /// </summary>
    public IEnumerator MoveSandFromClock(float timeForEnd)
    {
        float elapsedTime = 0f;

        clockUpperSand.fillAmount = 1f;
        clockLowerSand.fillAmount = 0f;

        while (elapsedTime < timeForEnd)
        {
            clockUpperSand.fillAmount = 1f - elapsedTime / timeForEnd;
            clockLowerSand.fillAmount = elapsedTime / timeForEnd;

            elapsedTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
    }

    public void HideLifeBars(bool hide)
    {
        lifeBarAnim.SetBool("Hide", hide);
    }

    /// <summary>
    /// Each call creates a new popup from the rewardCanvas prefab and hands it the texts through
    /// ItemsForShowController.
    /// </summary>
    public void ShowItem(string name, string iconName, string quantity)
    {
        GameObject popup = Instantiate(rewardCanvas);

        popup.GetComponent<ItemsForShowController>().SetParameters(name, iconName, quantity);
    }

    /// <summary>
    /// The end panel is opened through its "On" bool after the result text is set.
    /// </summary>
    public void ShowEnd(bool victory)
    {
        if (victory) endText.text = "Victoria";
        else endText.text = "Derrota";

        endPanelAnim.SetBool("On", true);
    }

    public void ShowExitButton()
    {
        exitButton.SetActive(true);
    }
}
