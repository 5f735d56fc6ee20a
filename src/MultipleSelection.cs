/*
 * Runs a floor-by-floor quiz in a tower: it picks questions for the player's topic, times each
 * answer, scores the floor, hands out rewards and unlocks the next map place. StartWithDelay sets
 * up and calls NewQuestion. Each answer, whether a click, a power-up or a timeout, goes through
 * CheckForAnswer, whose coroutines show the right answer and then call NewQuestion again. After
 * maxQuestionsPerFloor questions, NewQuestion calls EndOfFloor, whose GiveFloorStuff coroutine
 * adds rewards and credits them through FinishFloor. GoToNextFloor and RepeatFloor reset the
 * counters and start the next round, while the CanvasMS on this object draws everything.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(CanvasMS))]
public class MultipleSelection : MonoBehaviour {
	[Header("Image UI")]
	public Button showImage;
	public GameObject imageUI;
	public bool isShowingImage;
	
	[Header("Questions")]
	public Pquestion[] myQuestions;//Cargas con los datos de toda la trivia
	/// <summary>
	/// currentQuestion counts questions shown on this floor, answeredQuestions the right ones and
	/// incorrectQuestions the wrong or timed-out ones; randomQuestion indexes myQuestions for the
	/// question on screen.
	/// </summary>
	int currentQuestion, answeredQuestions, incorrectQuestions, randomQuestion;
	public int totalAmountOfQuestions;
	/// <summary>
	/// Seconds spent on the current question.
	/// </summary>
	float t;
	float perc;
	
	public bool isTimeOn;
	public bool isTimeFreezed;
	Coroutine unfreeze;
	
	public bool pressed;
	
	List<Pquestion> lastQuestions;

	public GameObject correctAnswerSound;
	public GameObject wrongAnswerSound;	
	bool answerSound;

	public GameObject trumpetSound;
	
	public float delayTime = 2.4f;
	public float timeToAnswer = 10f;
	public float timeToShowAnswer = 1f;
	public float timeToKeepShowingAnswer = 2f;
	public float timeForNewQuestion = 4f;
	float baseTimeToAnswer;
	
	[Header("Floor")]
	public GeneralCanvas generalCanvas;
	FloorCanvas floorPanel;
	int floorAmountOfExp, floorAmountOfCoins;
	public int experiencePerQuestion = 25;
	public int coinsPerQuestion = 10;
	[HideInInspector]
	public static int tempFloorCoins;
	[HideInInspector]
	public static int totalExp;
	[HideInInspector]
	public static int tempExp;
	float meanAnswerTime;
	float sumAnswerTime;
	float hitPercentaje;
	
	public int maxQuestionsPerFloor = 5;
	public int currentFloor = 1;
	public int maxFloors = 7;
	[Tooltip("The minimal amount of correct questions for advance throunght floors")]
	public int minCorrectQuestions = 3;
	
	string floorMessage = string.Empty;
	[HideInInspector]
	List<int> floorItems;
	
	PlayerStatistic ps;
	TowerCtrl towers;

	public bool chestOpened;
	[HideInInspector]
	public bool mapTowerUnlocked;
	
	public static MultipleSelection myInstance;

	public GameObject explosionParticles;

	[Header("Passive Power Ups")]
	public buildings timeBuffBuilding;

	[Tooltip("if true, a random question generator is set")]
	public bool simulate = true;
	
	/*
	 *  Skip references
	 *  0 - 5050
	 *  1 - Visualizar
	 *  2 - Congela
	 *  3 - Skip
	 */
	 
	void Awake() {
		myInstance = this;
	}
	
	void Start () {
		StartCoroutine(StartWithDelay(delayTime)); //Just wait to refresh
	}	
	
	IEnumerator StartWithDelay(float dt) {
		//Spawn Tower Building
		towers = GameObject.FindGameObjectWithTag("TowerCtrl").GetComponent<TowerCtrl>();
		towers.ActivateTower(1);
		
		lastQuestions = new List<Pquestion>();
		baseTimeToAnswer = timeToAnswer;
		ps = Player.singleton.gameObject.GetComponent<PlayerStatistic>();
		floorPanel = generalCanvas.floorPanel.GetComponent<FloorCanvas>();
		
		// Slots 0 to 3 follow the power-up order listed above; NewQuestion reads them to set the
		// power-up buttons.
		Player.singleton.inGameStats.amountOfItems[0] = Player.singleton.GetItemAmount("50/50");
		Player.singleton.inGameStats.amountOfItems[1] = Player.singleton.GetItemAmount("Ver Respuesta");
		Player.singleton.inGameStats.amountOfItems[2] = Player.singleton.GetItemAmount("Congela Tiempo");
		Player.singleton.inGameStats.amountOfItems[3] = Player.singleton.GetItemAmount("Cambia Pregunta");
		
/**		TriviaStart		**/
		myQuestions = TriviaControl.singleton.FiltrarPreguntasTopic(Player.singleton.towerTopic);
/**		End Start		**/

		if (myQuestions.Length > 0) {
			totalAmountOfQuestions = myQuestions.Length;
			
			yield return new WaitForSeconds(dt);
			GetComponent<CanvasMS>().SetBeginTrigger();
			NewQuestion();
		} else {
			// With no questions for the topic the map scene loads at once, with no delay.
			SceneManager.LoadScene("MapScene");
		}
	}

	public void NewQuestion() {
		tempFloorCoins = 0; 
		chestOpened = false;
		
		ps.GetComponent<PlayerCanvasController>().ShowGeneralStats(false);
		
		// Only the else branch raises currentQuestion, so the floor ends after
		// maxQuestionsPerFloor questions.
		if (currentQuestion == maxQuestionsPerFloor) {
			EndOfFloor();
		} else {
			isTimeOn = true;
			isTimeFreezed = false;
			GetComponent<CanvasMS>().FreezeClockTrigger(false);
			t = 0;
			pressed = false;
			currentQuestion++;
			randomQuestion = UnityEngine.Random.Range(0,myQuestions.Length);
			
			//If the questions stack is full
			
			if (lastQuestions.Count >= Mathf.RoundToInt((totalAmountOfQuestions / 2))) {
				lastQuestions = new List<Pquestion>();
				Debug.Log("Re-Setting Questions Stack");
			}
			
			// Rerolls while the pick is recent, or has an image and there is no connection.
			while(lastQuestions.Contains(myQuestions[randomQuestion]) || (myQuestions[randomQuestion].image.id != 0 && !ConnectionUIChecker.singleton.GetIsCon())) {
				randomQuestion = UnityEngine.Random.Range(0, myQuestions.Length);
				
				//Si tiene imagen y no hay conexion, cambia la pregunta
				while(myQuestions[randomQuestion].image.id != 0 && !ConnectionUIChecker.singleton.GetIsCon()) {
					randomQuestion = UnityEngine.Random.Range(0, myQuestions.Length);
				}
			}
			
			//Da el true si es distinto de 0, y asi activa el objeto imagen
			showImage.gameObject.SetActive(myQuestions[randomQuestion].image.id != 0);
			if (myQuestions[randomQuestion].image.id != 0) {
				showImage.interactable = true;
				QuestionImageControl.singleton.ChangeImage(myQuestions[randomQuestion].image);
			}
			
			// Example: a 10 second base and a 15-word statement give 13 seconds, which
			// CheckForPassives doubles to 26 with the default multiplier.
			int wordCount = myQuestions[randomQuestion].statement.Split(' ').Length;
			timeToAnswer = baseTimeToAnswer + 0.2f * wordCount;
			
			CheckForPassives();
			
			GetComponent<CanvasMS>().SetQuestion(myQuestions[randomQuestion]);
			lastQuestions.Add(myQuestions[randomQuestion]);
			
			for(int i = 0; i < 4; i++) {
				GetComponent<CanvasMS>().SetPowerUp(i, Player.singleton.inGameStats.amountOfItems[i]);
			}
		}
	}

	public void CheckForAnswer(int index) {
		showImage.interactable = false;
		// pressed lets only the first answer count.
		if (!pressed) {
			sumAnswerTime += t;
			if (unfreeze != null) StopCoroutine(unfreeze);
			isTimeOn = false;
			pressed = true;
			GetComponent<CanvasMS>().DisablePowerUps();
			// answer is 1-based, so answer 2 matches button index 1; the timeout's -1 never
			// matches.
			if (index == myQuestions[randomQuestion].answer - 1) {
				CorrectAnswer();
			} else {
				FalseAnswer();
			}
			// Both coroutines start together, so with the defaults the answer is painted after 1
			// second and the next question starts after 2.
			StartCoroutine(PaintCorrectWithTime(timeToShowAnswer));
			StartCoroutine(WaitShowingCorrect(timeToKeepShowingAnswer));
		}
	}
	
	void CorrectAnswer() {
		answeredQuestions++;
		answerSound = true;
	}
	
	void FalseAnswer() {
		incorrectQuestions++;
	}
	
	IEnumerator PaintCorrectWithTime(float wait) {
		yield return new WaitForSeconds(wait);
		GetComponent<CanvasMS>().PaintCorrectAnswer(myQuestions[randomQuestion].answer - 1);
		// CorrectAnswer alone sets answerSound and it is cleared here, so each answer plays one
		// sound.
		if (answerSound) {
			GameObject tempObj = Instantiate(correctAnswerSound);
			Destroy(tempObj, 4f);
		} else {
			GameObject tempObj = Instantiate(wrongAnswerSound);
			Destroy(tempObj, 4f);
		}
		answerSound = false;
	}
	
	IEnumerator WaitShowingCorrect(float wait) {
		yield return new WaitForSeconds(wait);
		NewQuestion();
	}

	void Update () {
		// The timer runs only while a question is open, not frozen and its image is hidden.
		if (isTimeOn && !isTimeFreezed && !isShowingImage) {
			t += Time.deltaTime;
			if (t > timeToAnswer) {
				showImage.interactable = false;
				CheckForAnswer(-1);
				GetComponent<CanvasMS>().DisablePowerUps();
			} else {
				perc = t / timeToAnswer;
				GetComponent<CanvasMS>().MoveTheSandWatches(perc);
			}
		}
	}
	
	public void EndOfFloor() {
		ps.GetComponent<PlayerCanvasController>().ShowGeneralStats(true);
		GetComponent<CanvasMS>().SetEndTrigger();
		
		isTimeOn = false;
		GetComponent<CanvasMS>().DisablePowerUps();

		// Both divide by maxQuestionsPerFloor, not by the questions actually answered.
		meanAnswerTime = sumAnswerTime / maxQuestionsPerFloor;
		
		hitPercentaje = Mathf.Floor(((float)answeredQuestions / maxQuestionsPerFloor) * 100);

		// Example with 3 right, 2 wrong, 25 experience and floor 2: (75 + 50) * 2 - 25 * 2 = 200
		// experience, and coins are 2 * 10 * 3 * 2 = 120. These assignments reset the totals that
		// GiveCoins and GiveExp later add to.
		floorAmountOfExp = (experiencePerQuestion * answeredQuestions + experiencePerQuestion * incorrectQuestions) * currentFloor - ((incorrectQuestions * experiencePerQuestion / 2 ) * currentFloor);
		totalExp = floorAmountOfExp;
		floorAmountOfCoins = ((2*coinsPerQuestion) * answeredQuestions) * currentFloor;
		totalFloorCoins = floorAmountOfCoins;

		// A perfect floor waits 9 seconds before rewards, stops the top tower's particles and
		// spawns the explosion at height 10 * (floor - 1) + 4.25.
		if (answeredQuestions == maxQuestionsPerFloor) {
			StartCoroutine(GiveFloorStuff(9f));
			towers.lastTower.GetComponentInChildren<ParticleSystem>().Stop();

			Instantiate(explosionParticles, (Vector3.up*10.0f*(currentFloor-1))+(Vector3.up*4.25f), Quaternion.identity);
			
			// On the last floor, place mapTowerNumber is marked unlocked and saved, only if it was
			// not unlocked before.
			if (maxFloors <= currentFloor && towers.mapTowerNumber <= towers.mapMaxTowers && !ps.unlockedPlaces[towers.mapTowerNumber]) {
				ps.unlockedPlaces[towers.mapTowerNumber] = true;
				ps.SaveUnlockedTowers(towers.mapTowerNumber);
				mapTowerUnlocked = true;
				Debug.Log("mostrando siguiente torre");
			}
		} else {
			StartCoroutine(GiveFloorStuff(0.7f));
		}

	}
	
	public void FinishFloor() {
		// Statistics are shown before sumAnswerTime is cleared; the totals then go to the player
		// and institution, are kept in the temp fields and are zeroed.
		ShowFloorStatistics();
		sumAnswerTime = 0;
		
		ps.AddExpToPlayer(totalExp);
		ps.AddCoinsToPlayer(totalFloorCoins);
		ps.gameObject.GetComponentInChildren<Institution>().AddExpToIns(totalExp);	
		tempExp = totalExp;
		tempFloorCoins = totalFloorCoins;
		totalFloorCoins = 0;
		totalExp = 0;
		
		ps.SaveStatistics();
	}
	
	public void ShowFloorStatistics() {
		// The later last-floor check overrides this message and turns button 0 off.
		if (answeredQuestions >= minCorrectQuestions) {
			floorPanel.SetFloorButton(0, true);
			floorMessage = "Puedes subir";
		} else {
			floorMessage = "No puedes subir";
		}
		
		if (maxFloors <= currentFloor) {
			floorPanel.SetFloorButton(0, false);
			floorMessage = "Piso final";
		}
		
		floorPanel.SetMessageText(floorMessage);
		
		floorPanel.statisticsText.text = "Piso: " + currentFloor + "\n";
		floorPanel.statisticsText.text += "Porcentaje de aciertos: " + hitPercentaje + "%\n";
		floorPanel.statisticsText.text += "Tiempo promedio de respuesta: " + meanAnswerTime.ToString("00.00") + " segundos\n";
	}
	
	public void GoToNextFloor() {
		currentFloor++;
		towers.ActivateTower(currentFloor);

		// Counters are reset before NewQuestion so it starts the floor at its first question.
		currentQuestion = 0;
		answeredQuestions = 0;
		incorrectQuestions = 0;
		
		for(int i = 0; i < floorPanel.floorButtons.Length; i ++) {
			floorPanel.SetFloorButton(i, true);
		}
		floorPanel.SetFloorButton(0, false);
		
		//reset trigger question y floor panel
		GetComponent<CanvasMS>().SetBeginTrigger();
		floorPanel.SetBeginTrigger();
		
		NewQuestion();
	}
	
	public void RepeatFloor() {
		currentQuestion = 0;
		answeredQuestions = 0;
		incorrectQuestions = 0;
		
		for(int i = 0; i < floorPanel.floorButtons.Length; i ++) {
			floorPanel.SetFloorButton(i, true);
		}
		
		//reset trigger question y floor panel
		GetComponent<CanvasMS>().SetBeginTrigger();
		floorPanel.SetBeginTrigger();
		
		floorPanel.SetFloorButton(0, false);
		NewQuestion();
	}
	
	public void Leave() {
	}
	
	IEnumerator GiveFloorStuff(float wait) {
		yield return new WaitForSeconds(wait);
		// ShowFloorStuff must run first: it adds the chest and fixed rewards that FinishFloor
		// credits.
		ShowFloorStuff();
		FinishFloor();
	}
	
	void ShowFloorStuff() {
		floorItems = new List<int>();
		
		//If all the questions of the floor were answered correctly, you can have your chest
		if (answeredQuestions == maxQuestionsPerFloor) {
			chestOpened = true;
		}
		if (chestOpened) {
			// A chest gives one draw per floor reached, so floor 3 draws three times.
			for(int i = 0; i < currentFloor; i++) {
				// Any entry of possibleItems can be drawn. Index 4 turns into the floor's coins again
				// and index 5 into its experience. Index 1 gives nothing; all three are left out of
				// the item list.
				int itemIndex = UnityEngine.Random.Range(0, floorPanel.possibleItems.Length);
				floorItems.Add(itemIndex);
				if (itemIndex == 4) {
					GiveCoins(floorAmountOfCoins);
					floorItems.Remove(itemIndex);
				} else if (itemIndex == 5) {
					GiveExp(floorAmountOfExp);
					floorItems.Remove(itemIndex);
				} else if (itemIndex == 1) {
					floorItems.Remove(itemIndex);
				}
			}
		} else {
			// Without a chest, half the floor's coins and experience are added on top of the
			// amounts EndOfFloor already set.
			GiveCoins(floorAmountOfCoins/2);
			GiveExp(floorAmountOfExp/2);
		}
		
		//If it is upper the middle of tower, you win fixed coins
		if (currentFloor >= maxFloors/2) {
			int fixedReward = maxFloors - currentFloor;
			if (fixedReward > 0) {
				fixedReward = (maxQuestionsPerFloor * coinsPerQuestion) / fixedReward;
			}
			else {
				fixedReward = (maxQuestionsPerFloor * coinsPerQuestion);
			}
			GiveCoins(fixedReward);
			
			//And exp for the 	same
			fixedReward = maxFloors - currentFloor;
			if (fixedReward > 0) {
				fixedReward = (maxQuestionsPerFloor * experiencePerQuestion) / fixedReward;
			}
			else {
				fixedReward = (maxQuestionsPerFloor * experiencePerQuestion);
			}
			GiveExp(fixedReward);
			
		}
		
		floorPanel.ShowItems(floorItems);
		GameObject tempObj = Instantiate(trumpetSound);
		Destroy(tempObj, 4f);
	}
	
	public void FiftyFifty() {
		GetComponent<CanvasMS>().DisablePowerUps();
		// lastIndex starts at the correct index, so the first removed answer need only be wrong
		// and the second must also differ from the first; a rejected draw repeats its step.
		int index = myQuestions[randomQuestion].answer - 1;
		int newIndex = 0;
		int lastIndex = index;
		for(int i = 0; i < 2; i++) {
			newIndex = UnityEngine.Random.Range(0, 4);
			if (newIndex != index && newIndex != lastIndex) {
				GetComponent<CanvasMS>().MakeUnInteractable(newIndex);
				lastIndex = newIndex;
			} else i -= 1;
		}
		
		// The count is lowered in PlayerStatistic and synced by name to TriviaControl's item list.
		ps.amountOfItems [0]--;
		UpdateItem ("50/50", ps.amountOfItems[0]);
	}

	public void UpdateItem (string itemName, int amount) {
		// Every entry whose name matches gets the new amount and goes to EditItem with its id as a
		// string.
		for(int i = 0; i < TriviaControl.singleton.iListItem.Length; i ++) {
            if(TriviaControl.singleton.iListItem[i].name.Equals(itemName)) {
				TriviaControl.singleton.iListItem[i].amount = amount;
				Debug.Log("MultipleSelection's update item is calling edit item");
				TriviaControl.singleton.EditItem(amount, TriviaControl.singleton.iListItem[i].id + string.Empty);
			}
		}
	}
	
	public void FreezeTimeToAnswer(float amount) {
		GetComponent<CanvasMS>().DisablePowerUps();
		GetComponent<CanvasMS>().FreezeClockTrigger(true);
		baseTimeToAnswer = timeToAnswer;
		isTimeOn = false;
		isTimeFreezed = true;
		// The handle is kept so CheckForAnswer can stop the coroutine when the player answers
		// during the freeze.
		unfreeze = StartCoroutine(UnfreezeTime(amount));
		
		ps.amountOfItems[2]--;
		UpdateItem ("Congela Tiempo", ps.amountOfItems[2]);
	}
	
	/// <summary>
	/// Called right after isTimeFreezed is set: starts the clock again after amount seconds, unless
	/// the player answers first (CheckForAnswer stops it).
	/// </summary>
	public IEnumerator UnfreezeTime(float amount) {
		if (!isTimeFreezed) {
			yield return new WaitForSeconds(0f);
		} else {
			yield return new WaitForSeconds(amount);
			isTimeOn = true;
			isTimeFreezed = false;
			GetComponent<CanvasMS>().FreezeClockTrigger(false);
		}
	}
	
	public void VisualizeAnswer() {
		GetComponent<CanvasMS>().DisablePowerUps();
		// Goes through Response with the correct index, so the answer is marked and scored like a
		// right click; Response's frozen branch lets this work during a freeze too.
		GetComponent<CanvasMS>().Response(myQuestions[randomQuestion].answer - 1);
		
		ps.amountOfItems [1]--;
		UpdateItem ("Ver Respuesta", ps.amountOfItems[1]);
	}

	public void SkipQuestion() {
		// Cancels the increase in the next NewQuestion so the skipped question is not counted;
		// isTimeFreezed halts the timer until then and no answer time is added.
		currentQuestion--;
		GetComponent<CanvasMS>().DisablePowerUps();
		GetComponent<CanvasMS>().MakeAllUnInteractable();
		
		ps.amountOfItems[3]--;
		UpdateItem ("Cambia Pregunta", ps.amountOfItems[3]);
		isTimeOn = false;
		isTimeFreezed = true;
		StartCoroutine(WaitShowingCorrect(timeToKeepShowingAnswer));
	}
	
	[HideInInspector]
	public static int totalFloorCoins = 0;
	public void GiveCoins(int amount) {
		totalFloorCoins += amount;
	}
	
	void GiveExp(int amount) {
		totalExp += amount;
	}

	public float timeBuffMultiplier = 2f;

	void CheckForPassives() {
		if (Player.singleton.institution.HasPassive(timeBuffBuilding)) {
			// Applied after the word bonus, so the whole answer time is multiplied.
			timeToAnswer *= timeBuffMultiplier;
		}
	}
	
	// IMAGE METHODS
	public void ShowImageUI() {
		// Opens only before time runs out; while it is open Update stops the timer.
		if (t < timeToAnswer) {
			imageUI.SetActive(true);
			isShowingImage = true;
		}
	}
	
	public void HideImageUI() {
		imageUI.SetActive(false);
		isShowingImage = false;
	}
}
