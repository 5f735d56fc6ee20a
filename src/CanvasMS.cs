/*
 * Drives the quiz screen: shows a question and its answer buttons, swaps button sprites to mark
 * pressed, correct or locked answers, shows power-up counts and sets the question and answer
 * animations. MultipleSelection on the same object calls it for each question and power-up.
 * Response calls back into MultipleSelection to check a click, so both components depend on the
 * pressed and timer flags kept there.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class CanvasMS : MonoBehaviour {
	public TextMeshProUGUI questionText;
	public Button[] possibleAnswersButtons;
	public TextMeshProUGUI[] possibleAnswersTexts;
	public Button[] powerUps;
	public TextMeshProUGUI[] powerUpsTexts;
	public Animator questionAnim;
	public Animator answersAnim;
	public Sprite defaultAnswer;
	public Sprite pressedAnswer;
	public Sprite correctAnswer;
	public Sprite unInteractableAnswer;
	public Image upperSandWatch;
	public Image lowerSandWatch;
	public Image freezeSandWatch;
	
	
	void Start() {
		// Replaces any inspector value with the sprite the first answer button shows in the scene,
		// so later resets use that sprite.
		defaultAnswer = possibleAnswersTexts[0].transform.parent.GetComponent<Image>().sprite;
	}
	
	/// <summary>
	/// Needs at least four entries in q.options; unlike the Pquestion overload, it leaves each
	/// button's active state as it is.
	/// </summary>
	public void SetQuestion(QuestionMS q) {
		questionText.text = q.question;
		AnimResponse(-1);
		for (int i = 0; i < 4; i++) {
			possibleAnswersTexts[i].text = q.options[i];
			possibleAnswersTexts[i].transform.parent.GetComponent<Image>().sprite = defaultAnswer;
			possibleAnswersTexts[i].transform.parent.GetComponent<Button>().interactable = true;
		}
	}
	
	public void SetQuestion(Pquestion q) {
		questionText.text = q.statement;
		string[] options = new string[4];
		options[0] = q.option1;
		options[1] = q.option2;
		options[2] = q.option3;
		options[3] = q.option4;
		AnimResponse(-1);
		for (int i = 0; i < 4; i++) {
			// An empty option hides its button, so a question with two options shows only two
			// buttons until a later question fills those slots again.
			if (!options[i].Equals(string.Empty)) {
				possibleAnswersButtons[i].gameObject.SetActive(true);
				possibleAnswersTexts[i].text = options[i];
				possibleAnswersTexts[i].transform.parent.GetComponent<Image>().sprite = defaultAnswer;
				possibleAnswersTexts[i].transform.parent.GetComponent<Button>().interactable = true;
			} else {
				possibleAnswersButtons[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Sprite, sibling order and animation change only before the question is answered;
	/// SetAsLastSibling draws the chosen button above the others. The check then runs while the
	/// clock is on or frozen by a power-up, and CheckForAnswer's own pressed check ignores repeats.
	/// </summary>
	public void Response(int questionIndex) {
		if (!GetComponent<MultipleSelection>().pressed) {
			possibleAnswersTexts[questionIndex].transform.parent.GetComponent<Image>().sprite = pressedAnswer;
			possibleAnswersTexts[questionIndex].transform.parent.SetAsLastSibling();
			DisablePowerUps();
			AnimResponse(questionIndex);
		}
		if (GetComponent<MultipleSelection>().isTimeOn) {
			GetComponent<MultipleSelection>().CheckForAnswer(questionIndex);
		} else if (!GetComponent<MultipleSelection>().isTimeOn && GetComponent<MultipleSelection>().isTimeFreezed) {
			GetComponent<MultipleSelection>().CheckForAnswer(questionIndex);
		}
	}
	
	public void AnimResponse(int index) {
		// Indexes 0 to 3 raise one of the A to D bools without clearing the rest; any other index,
		// such as the -1 from SetQuestion, clears all four.
		switch(index) {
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
	
	public void PaintCorrectAnswer(int index) {
		possibleAnswersTexts[index].transform.parent.GetComponent<Image>().sprite = correctAnswer;
	}
	
	/// <summary>
	/// percentaje is the share of answer time used, 0 to 1; at 0.25 the upper glass is 0.75 full
	/// and the lower 0.25.
	/// </summary>
	public void MoveTheSandWatches(float percentaje) {
		upperSandWatch.fillAmount = 1 - percentaje;
		lowerSandWatch.fillAmount = percentaje;
	}
	
	public void MakeUnInteractable(int index) {
		possibleAnswersTexts[index].transform.parent.GetComponent<Image>().sprite = unInteractableAnswer;
		possibleAnswersTexts[index].transform.parent.GetComponent<Button>().interactable = false;
	}
	
	public void MakeAllUnInteractable() {
		for (int i = 0; i < 4; i++) {
			possibleAnswersTexts[i].transform.parent.GetComponent<Image>().sprite = unInteractableAnswer;
			possibleAnswersTexts[i].transform.parent.GetComponent<Button>().interactable = false;
		}
	}
	
	public void DisablePowerUps() {
		// Expects at least four power-up buttons.
		for (int i = 0; i < 4; i++) {
			powerUps[i].interactable = false;
			powerUps[i].GetComponent<Animator>().SetBool("Hided", true);
		}
	}
	
	public void SetPowerUp(int index, int amount) {
		// A count of zero or less disables the button and blanks its text; either way the button
		// is shown again.
		if (amount > 0) {
			powerUps[index].interactable = true;
			powerUpsTexts[index].text = amount.ToString();
		} else {
			powerUps[index].interactable = false;
			powerUpsTexts[index].text = string.Empty;
		}
		powerUps[index].GetComponent<Animator>().SetBool("Hided", false);
	}
	
	public void SetBeginTrigger() {
		questionAnim.SetBool("NewFloor",true);
		questionAnim.SetBool("EndFloor",false);
	}
	
	public void SetEndTrigger() {
		questionAnim.SetBool("EndFloor",true);
		questionAnim.SetBool("NewFloor",false);
	}
	
	public void FreezeClockTrigger(bool frozen) {
		freezeSandWatch.enabled = frozen;
	}
}
