/*
 * Drives the quiz screen. SetQuestion fills the prompt and four answer buttons, starts their
 * character reveals and resets every button to its default look. Response highlights the chosen
 * button through animator bools and passes the index to the AdmissionQuestion on the same object.
 * MakeUnInteractable and MakeAllUnInteractable grey buttons out until the next SetQuestion. Update
 * redraws aq.time as mm:ss every frame, and the end panel and reward popup are filled through
 * ChangeEndValues and ShowItem.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AdmissionCanvas : MonoBehaviour
{
    public TextMeshProUGUI questionText;
    /// <summary>
    /// Each text's parent carries that answer's Image and Button. The loops below index 0 to 3, so
    /// at least four entries must be assigned.
    /// </summary>
    public TextMeshProUGUI[] possibleAnswersTexts;

    public TextMeshProUGUI timeText;
    public TextMeshProUGUI questionQuantityText;

    public Animator questionAnim;
    public Animator answersAnim;
    public Animator canvasEnd;

    public TextMeshProUGUI textUI;

    /// <summary>
    /// This inspector value is replaced in Start by the sprite found on the first answer button.
    /// </summary>
    public Sprite defaultAnswer;
    public Sprite pressedAnswer;
    public Sprite unInteractableAnswer;

    public TextMeshProUGUI percentageEnd;
    public TextMeshProUGUI timeEnd;

    public GameObject rewardCanvas;

    public AdmissionQuestion aq;
    public Color normalAnswerColor;
    public Color wrongAnswerColor;
    public Color rightAnswerColor;

    // Use this for initialization
    void Start()
    {
        // If aq is not assigned in the inspector, it falls back to the AdmissionQuestion on this
        // GameObject. Update reads aq.time every frame.
        if (!aq)
        {
            aq = GetComponent<AdmissionQuestion>();
        }
        // This captures the first button's current sprite, so SetQuestion can restore it after a
        // button has been greyed out.
        defaultAnswer = possibleAnswersTexts[0].transform.parent.GetComponent<Image>().sprite;
    }

    public void SetQuestion(QuestionMS q)
    {
        // A reveal still running from the last question would fight the new one over
        // maxVisibleCharacters.
        StopAllCoroutines();
        questionText.text = q.question;
        StartCoroutine(TextReveal.Reveal(questionText, .05f));
        // An index of -1 lands in AnimResponse's default branch, which clears the A to D
        // highlights from the previous answer.
        AnimResponse(-1);

        // q.options must hold at least four entries, one per button.
        for (int i = 0; i < 4; i++)
        {
            possibleAnswersTexts[i].text = q.options[i];
            possibleAnswersTexts[i].color = normalAnswerColor;
            StartCoroutine(TextReveal.Reveal(possibleAnswersTexts[i], .05f));
            // This re-enables buttons that MakeUnInteractable or MakeAllUnInteractable turned off,
            // with their default sprite back.
            possibleAnswersTexts[i].transform.parent.GetComponent<Image>().sprite = defaultAnswer;
            possibleAnswersTexts[i].transform.parent.GetComponent<Button>().interactable = true;
        }

        // textUI is optional. When it is unassigned, q.text is simply not shown.
        if (textUI != null)
        {
            textUI.text = q.text;
        }
    }

    public void Response(int questionIndex)
    {
        // The highlight runs only when the answer has not been pressed yet. SetAsLastSibling draws
        // the chosen button above the other answers.
        if (!GetComponent<AdmissionQuestion>().pressed)
        {
            possibleAnswersTexts[questionIndex].transform.parent.SetAsLastSibling();

            AnimResponse(questionIndex);
        }

        // Both branches make the same call, so the index reaches CheckForAnswer whether isTimeOn
        // is set or not, and even when pressed is already true.
        if (GetComponent<AdmissionQuestion>().isTimeOn)
        {
            GetComponent<AdmissionQuestion>().CheckForAnswer(questionIndex);
        }
        else if (!GetComponent<AdmissionQuestion>().isTimeOn)
        {
            GetComponent<AdmissionQuestion>().CheckForAnswer(questionIndex);
        }
    }


    /// <summary>
    /// Indices 0 to 3 set the matching A to D bool to true. Any other value clears all four. Bools
    /// set to true stay on until a call with an out-of-range index.
    /// </summary>
    public void AnimResponse(int index)
    {
        switch (index)
        {
            case 0:
                answersAnim.SetBool("A", true);
                break;

            case 1:
                answersAnim.SetBool("B", true);
                break;

            case 2:
                answersAnim.SetBool("C", true);
                break;

            case 3:
                answersAnim.SetBool("D", true);
                break;
            default:
                answersAnim.SetBool("A", false);
                answersAnim.SetBool("B", false);
                answersAnim.SetBool("C", false);
                answersAnim.SetBool("D", false);
                break;
        }
    }

    /// <summary>
    /// The index must be between 0 and 3. The button stays disabled until SetQuestion re-enables
    /// it.
    /// </summary>
    public void MakeUnInteractable(int index)
    {
        possibleAnswersTexts[index].transform.parent.GetComponent<Image>().sprite = unInteractableAnswer;
        possibleAnswersTexts[index].transform.parent.GetComponent<Button>().interactable = false;
    }

    public void MakeAllUnInteractable()
    {
        for (int i = 0; i < 4; i++)
        {
            possibleAnswersTexts[i].transform.parent.GetComponent<Image>().sprite = unInteractableAnswer;
            possibleAnswersTexts[i].transform.parent.GetComponent<Button>().interactable = false;
        }
    }

    //Las siguientes dos funciones solo se pueden invocar desde animación.
    //Corresponden al canvas que indica el nuevo piso.
    public void SetBeginTrigger()
    {
        // The two bools are always set opposite to each other, so the animator never sees NewFloor
        // and EndFloor both true.
        questionAnim.SetBool("NewFloor", true);
        questionAnim.SetBool("EndFloor", false);
    }

    public void SetEndTrigger()
    {
        questionAnim.SetBool("EndFloor", true);
        questionAnim.SetBool("NewFloor", false);
    }

    public void ShowCanvasEnd()
    {
        canvasEnd.SetBool("Show", true);
    }

    /// <summary>
    /// These are kept as fields and overwritten every frame by Update.
    /// </summary>
    float min, sec;
    string smin;
    string ssec;

    private void Update()
    {
        // For example, a time of 125 gives a min of about 2.08, shown as "02", and a sec of 5,
        // shown as "05", so the clock reads "02:05". Past 99 minutes the minute part grows to
        // three digits.
        min = aq.time / 60;
        sec = aq.time % 60;
        smin = Mathf.FloorToInt(min).ToString("00");
        ssec = Mathf.FloorToInt(sec).ToString("00");
        timeText.text = smin + ":" + ssec;
    }

    public void SetQuestionQuantity(int currentQuestion, int maxQuestions)
    {
        // For example, 3 and 10 produce "03/10".
        questionQuantityText.text = currentQuestion.ToString("00") + "/" + maxQuestions.ToString("00");
    }

    public void ShowItem(string name, string iconName, string quantity)
    {
        // The popup is instantiated without a parent, so it lands at the scene root. The prefab
        // must carry an ItemsForShowController.
        GameObject myObject = Instantiate(rewardCanvas);
        myObject.GetComponent<ItemsForShowController>().SetParameters(name, iconName, quantity);
    }

    public void ChangeEndValues(string percentage, string time)
    {
        percentageEnd.text = percentage + "%";
        timeEnd.text = time;
    }

    //Es la misma función, pero si mandamos esta en vez de
    //la de arriba, la hora final tendrá la misma que la actual
    public void ChangeEndValues(string percentage)
    {
        // This copies whatever the running clock currently shows.
        percentageEnd.text = percentage + "%";
        timeEnd.text = timeText.text;
    }
}
