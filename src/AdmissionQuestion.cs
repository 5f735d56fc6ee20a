/*
 * Runs one admission quiz floor. After a delay it fetches a question set, shows the questions one
 * by one through AdmissionCanvas, scores each answer and grants rewards at the end. Start launches
 * StartWithDelay, which calls NewQuestion. Each CheckForAnswer waits timeToShowAnswer seconds and
 * calls NewQuestion again, and once currentQuestion reaches totalAmountOfQuestions, NewQuestion
 * calls EndOfFloor. GiveFloorStuff then shows the end screen, pays coins, experience and "Ver
 * Respuesta" items, and on a high enough score opens the next road. The shared pressed flag stops
 * an answer from counting twice between questions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;

public class AdmissionQuestion : MonoBehaviour
{
    [Header("Questions")]
    public int cantidadPreguntas;
    public int cantidadTextos;
    public float delayTime = 2.4f;
    public float timeToShowAnswer = 1.0f;
    public float timeForNewQuestion = 4f;
    public QuestionMS[] questions;

    /// <summary>
    /// Counts the questions already shown, while randomQuestion is the index actually displayed and
    /// checked by CheckForAnswer.
    /// </summary>
    private int currentQuestion;
    private int answeredQuestions;
    private int incorrectQuestions;
    private int randomQuestion;
    public int totalAmountOfQuestions;
    private float hitPercentaje;
    public int rawHit;
    private float t;
    private float perc;

    public bool isTimeOn;
    public bool pressed;
    public int SeeAnswerRewardDivider = 20;
    public int experiencePerQuestion = 25;
    public int coinsPerQuestion = 10;

    [Header("Player Related")]
    [Range(100, 10000)]    public int experience = 10000;
    [Range(100, 10000)]    public int coins = 1000;
    [Tooltip("Number Of roads related")]
    public int mapRoadNumber = 5;
    public int mapMaxRoads = 3;

    private List<QuestionMS> lastQuestions;

    public ScrollRect textScroll;
    /// <summary>
    /// Seconds added up by Update while isTimeOn is set, which runs from the first question until
    /// EndOfFloor.
    /// </summary>
    public float time;

    private PlayerStatistic ps;

    [Tooltip("if true, a random question generator is set")]
    public bool simulate;

    public AdmissionCanvas ac;
    /// <summary>
    /// Every Awake sets this without checking for an existing instance, so the last one to wake
    /// wins.
    /// </summary>
    public static AdmissionQuestion myInstance;

    private void Awake()
    {
        myInstance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        mapRoadNumber = Player.singleton.inGameStats.GetLastRoad();
        if (!ac)
        {
            ac = GetComponent<AdmissionCanvas>();
        }
        StartCoroutine(StartWithDelay(delayTime));
    }

    IEnumerator StartWithDelay(float dt)
    {
        lastQuestions = new List<QuestionMS>();
        ps = Player.singleton.inGameStats;

        yield return new WaitForSeconds(dt);

        totalAmountOfQuestions = TriviaControl.singleton.iPreguntasAdmision.Length;

        if (!simulate)
        {
            questions = MSCreator.GiveAdmissionQuestions(TriviaControl.singleton.iPreguntasAdmision, (mapRoadNumber + 1) - PlaceCtrl.amountOfTowers - PlaceCtrl.amountOfSieges, cantidadPreguntas, cantidadTextos);

            // An empty set ends the floor at once: the player gets item 6 named "Ticket6", the map
            // scene loads, and the coroutine stops before any question state is used.
            if (questions.Length <= 0)
            {
                ps.AddItemToPlayer(6, "Ticket6");
                SceneManager.LoadScene("MapScene");
                yield break;
            }

            totalAmountOfQuestions = questions.Length;
        }
        else
        {
            // Simulation keeps the count read from TriviaControl and asks MSCreator for that many
            // questions.
            questions = MSCreator.GiveQuestions(totalAmountOfQuestions);
        }

        ac.SetQuestionQuantity(0, totalAmountOfQuestions);
        GetComponent<AdmissionCanvas>().SetBeginTrigger();
        NewQuestion();
    }

    public void NewQuestion()
    {
        if (currentQuestion < totalAmountOfQuestions)
        {
            ps.GetComponent<PlayerCanvasController>().ShowGeneralStats(false);
            isTimeOn = true;
            pressed = false;
            questions[currentQuestion].RandomizeEasy();
            // Clearing the history once it holds more entries than the floor has questions lets
            // the duplicate check below start over.
            if (lastQuestions.Count > totalAmountOfQuestions)
            {
                lastQuestions = new List<QuestionMS>();
            }
            // Moves randomQuestion past any question already shown. With a fresh history and
            // distinct entries, the array is shown in order: 0, 1, 2 and so on.
            while (lastQuestions.Contains(questions[randomQuestion]))
            {
                randomQuestion++; //Mirar un número diferente
            }
            questions[randomQuestion].RandomizeEasy();
            GetComponent<AdmissionCanvas>().SetQuestion(questions[randomQuestion]);

            // The reading text scrolls back to the top only when the new question's text differs
            // from the previous one, so questions that share a text keep the scroll position.
            if (lastQuestions.Count > 0 && !lastQuestions[lastQuestions.Count - 1].text.Equals(questions[randomQuestion].text))
            {
                textScroll.verticalNormalizedPosition = 1;
            }

            lastQuestions.Add(questions[randomQuestion]);
            currentQuestion++;
            ac.SetQuestionQuantity(currentQuestion, totalAmountOfQuestions);
        }
        else if (currentQuestion >= totalAmountOfQuestions)
        {
            EndOfFloor();
        }
    }

    public void CheckForAnswer(int index)
    {
        // Only the first answer to each question counts. NewQuestion clears pressed and EndOfFloor
        // sets it again.
        if (!pressed)
        {
            pressed = true;

            if (index == questions[randomQuestion].answerIndex)
            {
                ac.possibleAnswersTexts[index].color = ac.rightAnswerColor;
                CorrectAnswer();
            }
            else
            {
                ac.possibleAnswersTexts[index].color = ac.wrongAnswerColor;
                // On a wrong answer both the chosen option and the right one are colored, so the
                // correct choice stays visible for timeToShowAnswer seconds.
                ac.possibleAnswersTexts[questions[randomQuestion].answerIndex].color = ac.rightAnswerColor;
                FalseAnswer();
            }

            StartCoroutine(PaintCorrectWithTime(timeToShowAnswer));
        }
    }

    private void CorrectAnswer()
    {
        answeredQuestions++;
    }

    private void FalseAnswer()
    {
        incorrectQuestions++;
    }

    IEnumerator PaintCorrectWithTime(float wait)
    {
        yield return new WaitForSeconds(wait);
        NewQuestion();
    }

    private void Update()
    {
        if (isTimeOn)
        {
            time += Time.deltaTime;
        }
    }

    public void EndOfFloor()
    {
        isTimeOn = false;
        // Held, so an answer clicked once the floor has ended does not end it and reward it again.
        pressed = true;

        float correct = answeredQuestions;
        float total = totalAmountOfQuestions;
        // The score is a floored whole percent: 7 right out of 9 gives 77.77..., stored as 77.
        hitPercentaje = Mathf.Floor((correct / total) * 100);

        GetComponent<AdmissionCanvas>().SetEndTrigger();
        StartCoroutine(GiveFloorStuff(3f));
    }

    public void FinishFloor()
    {
        ShowFloorStatistics();
    }

    public void ShowFloorStatistics()
    {
        ps.GetComponent<PlayerCanvasController>().ShowGeneralStats(true);
        GetComponent<AdmissionCanvas>().ShowCanvasEnd();

        SoundManager.Instance.PlaySfx("Win");

        ac.ChangeEndValues(hitPercentaje.ToString());
    }

    /// <summary>
    /// One second after EndOfFloor the end screen and percentage appear. The rewards are shown and
    /// added after a further wait seconds.
    /// </summary>
    IEnumerator GiveFloorStuff(float wait)
    {
        yield return new WaitForSeconds(1f);
        FinishFloor();
        yield return new WaitForSeconds(wait);
        GetComponent<AdmissionCanvas>().ShowItem("Monedas", "Monedas", coins.ToString());
        GetComponent<AdmissionCanvas>().ShowItem("Experiencia", "Exp", experience.ToString());
        ps.AddExpToPlayer(experience);
        ps.AddCoinsToPlayer(coins);
        ps.gameObject.GetComponentInChildren<Institution>().AddExpToIns(experience);

        // Each SeeAnswerRewardDivider points of score earns one item. With a divider of 20, a
        // score of 77 gives 3.85, floored to 3, and a score of 100 gives 5.
        rawHit = Mathf.FloorToInt(hitPercentaje / SeeAnswerRewardDivider);

        GetComponent<AdmissionCanvas>().ShowItem("Ver Respuesta * " + rawHit, "Ver Respuesta", string.Empty);
        ps.AddItemsToPlayer(1, "Ver Respuesta", rawHit);

        // With the default divider of 20 this needs a rawHit of at least 4, which means a score of
        // 80 or more.
        if (rawHit > 3)
        {
            UnlockNextRoad();
        }
    }

    public void UnlockNextRoad()
    {
        // The bound keeps mapRoadNumber + 1 at 9 or below. A road that is already open is neither
        // set nor saved again.
        if (mapRoadNumber < 9 && !ps.unlockedPlaces[mapRoadNumber + 1])
        {
            ps.unlockedPlaces[mapRoadNumber + 1] = true;
            Debug.Log("Road number " + (mapRoadNumber + 1) + " Unlocked");
            ps.SaveUnlockedRoads(mapRoadNumber + 1);
        }
    }
}
