/*
 * Runs a true/false siege battle in which a correct answer fires the player's attack at the castle
 * and a wrong or late answer fires the castle's attack at the player, until one side's life
 * reaches zero. Awake scales castle life by the siege number and applies a life passive. Start
 * loads the questions, or fills empty ones when simulate is set, and schedules the first
 * NewQuestion. Each round runs NewQuestion, SiegeCanvas.Answer, CheckForAnswer, an attack
 * coroutine, then AttackHit and CheckAfterAttack, which either ends the game or asks again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(SiegeCanvas))]
public class SiegeQuestions : MonoBehaviour
{
    public ParticleSystem[] castleAttacks, playerAttacks;
    public ParticleSystem castleDamaged, playerDamaged;
    public AudioSource castleDamagedSound, playerDamagedSound;

    [Header("Questions")]
    public Pquestion[] myQuestions;
    bool questionsReady = false;
    public bool simulate;
    /// <summary>
    /// Questions already asked in the current round, kept to avoid repeats until half the pool has
    /// been used.
    /// </summary>
    private List<Pquestion> lastQuestions;
    private int questionCount;
    float t;
    bool asking = false;
    int randomQuestion;
    /// <summary>
    /// Handle to the running hourglass coroutine so the next question can stop it.
    /// </summary>
    Coroutine sand;

    [Header("Passive Power Up")]
    public buildings MoreLifeBuff;
    float LifeBuffMultiplier;
    PlayerStatistic ps;

    SiegeCanvas canvas;

    [Header("Damage & Attacks")]
    public float castleLife = 100f;
    public float playerLife = 100f;
    /// <summary>
    /// The current values; castleLife and playerLife hold the maxima used for the bar percentages.
    /// </summary>
    float castleCurrentLife = 100f, playerCurrentLife = 100f;
    /// <summary>
    /// With 100 life and 20 loss a side falls after five hits, while a castle scaled to 600 needs
    /// thirty.
    /// </summary>
    public float lifeLossPerAttack = 20f;
    /// <summary>
    /// waitTimeForCastleAttack must exceed timeForDamagePlayer, and waitTimeForPlayerAttack must
    /// exceed timeForDamageCastle, so CheckAfterAttack sees the damage already applied (defaults 8
    /// &gt; 6 and 10 &gt; 6).
    /// </summary>
    public float waitTimeForCastleAttack = 8f, timeForDamageCastle = 6f;
    public float waitTimeForPlayerAttack = 10f, timeForDamagePlayer = 6f;
    /// <summary>
    /// timeForAnswer is replaced for every question by NewQuestion's word-count formula.
    /// </summary>
    public float timeForFirstQuestion = 2f, timeForAnswer = 8f, delayAfterAnswerQuestion = 1f;

    [Header("Player Related")]
    [Range(100, 10000)]
    public int experience = 10000;
    [Range(100, 10000)]
    public int coins = 1000;
    [Tooltip("Number Of siege related")]
    public int mapSiegeNumber = 5;
    public int mapMaxSieges = 3;

    private void Awake()
    {
        CheckForPassives();

        // Castle life scales with the siege number, e.g. 100 * 6 = 600 for the first siege; it is
        // read here because Start sets mapSiegeNumber only after this scaling has run.
        castleLife *= Player.singleton.inGameStats.lastSiegePlayer;

        castleCurrentLife = castleLife;
        playerCurrentLife = playerLife;

        canvas = GetComponent<SiegeCanvas>();
        ps = Player.singleton.inGameStats;

        // Hides the general stats overlay for the battle, and both end coroutines show it again.
        ps.GetComponent<PlayerCanvasController>().ShowGeneralStats(false);
    }

    /// <summary>
    /// The life passive adds 15 per player level, e.g. level 4 adds 60. It runs before
    /// playerCurrentLife is set, so the battle starts at the raised value.
    /// </summary>
    private void CheckForPassives()
    {
        if (Player.singleton.institution.HasPassive(MoreLifeBuff)) {
            LifeBuffMultiplier = Player.singleton.inGameStats.playerLevel;

            playerLife += LifeBuffMultiplier * 15f;
        }
    }

    void Start()
    {
        // Replaces the inspector value with the siege chosen on the map, which sets difficulty and
        // rewards.
        mapSiegeNumber = Player.singleton.inGameStats.lastSiegePlayer;
        if (simulate)
        {
            // Simulation fills ten empty questions, ready at once.
            myQuestions = new Pquestion[10];
            for (int i = 0; i < myQuestions.Length; i++)
            {
                Pquestion q = new Pquestion();
                q.statement = string.Empty;
                myQuestions[i] = q;
            }
            questionsReady = true;
            lastQuestions = new List<Pquestion>();
        }
        else
        {
            // Both branches create lastQuestions before NewQuestion can pass its questionsReady
            // wait.
            StartCoroutine(CreateQuestionsFromDB());
            lastQuestions = new List<Pquestion>();
        }

        StartCoroutine(NewQuestion(timeForFirstQuestion));
    }

    IEnumerator CreateQuestionsFromDB()
    {
        TriviaControl.singleton.GetPreguntasFV();

        yield return new WaitUntil(() => TriviaControl.singleton.bListPreguntasFV == true);
        questionsReady = true;

        myQuestions = TriviaControl.singleton.iPreguntasFV;
        // Difficulty is the siege number minus PlaceCtrl.amountOfTowers, e.g. siege 6 with
        // amountOfTowers 5 gives 1.
        Debug.Log("Nivel dificultad" + (mapSiegeNumber - PlaceCtrl.amountOfTowers));
        myQuestions = TriviaControl.singleton.FiltrarPreguntasDifficulty("F/V", mapSiegeNumber - PlaceCtrl.amountOfTowers);

        // With no question at that difficulty the player receives a Ticket5, which AddItemToPlayer
        // shifts from index 5 to 4, and the map scene loads.
        if (myQuestions.Length <= 0)
        {
            ps.AddItemToPlayer(5, "Ticket5");
            SceneManager.LoadScene("MapScene");
        }
    }

    private void Update()
    {
        // Timing out counts as a wrong answer; asking is cleared in WrongAnswer, so this fires
        // once per question. The buttons are disabled as Answer does, so no late answer counts.
        if (asking)
        {
            // Timing out counts as a wrong answer.
            t += Time.deltaTime;

            if (t > timeForAnswer)
            {
                canvas.trueButton.interactable = false;
                canvas.falseButton.interactable = false;
                WrongAnswer();
            }
        }
    }

    public IEnumerator NewQuestion(float waitTime)
    {
        yield return new WaitUntil(() => questionsReady == true);

        yield return new WaitForSeconds(waitTime);

        randomQuestion = Random.Range(0, myQuestions.Length);

        // The history is cleared once it holds half the pool, using integer division, so 10
        // questions clear it at 5 entries. At least half the pool therefore stays open to the
        // retry loop below.
        if (lastQuestions.Count >= Mathf.RoundToInt((float)(myQuestions.Length / 2)))
        {
            lastQuestions = new List<Pquestion>();
            Debug.Log("Re-Setting Questions Stack");
        }

        while (lastQuestions.Contains(myQuestions[randomQuestion]))
        {
            randomQuestion = Random.Range(0, myQuestions.Length);
        }

        canvas.ShowNewQuestion(myQuestions[randomQuestion].statement);
        lastQuestions.Add(myQuestions[randomQuestion]);


        // новый таймер
        int cantidadPalabras = myQuestions[randomQuestion].statement.Split(' ').Length;
        // Answer time grows with length, e.g. 20 words gives 8 + 0.35 × 20 = 15 s. An empty
        // statement in simulate mode splits into one piece and gets 8.35 s.
        timeForAnswer = 8.0f + 0.35f * cantidadPalabras;

        t = 0f;
        asking = true;

        // The last question's sand may still be running when its answer came quickly.
        if (sand != null) StopCoroutine(sand);
        sand = StartCoroutine(canvas.MoveSandFromClock(timeForAnswer));
    }

    public void CheckForAnswer(bool trueOrFalse)
    {
        bool _answer;
        // A stored answer of 1 means true; any other value counts as false.
        if (myQuestions[randomQuestion].answer == 1)
        {
            _answer = true;
        }
        else
        {
            _answer = false;
        }

        if (trueOrFalse == _answer)
        {
            CorrectAnswer();
        }
        else
        {
            WrongAnswer();
        }
    }

    public void WrongAnswer()
    {
        // Clearing asking first keeps Update from timing out again while the attack plays.
        asking = false;
        canvas.HideQuestionPanel();

        StartCoroutine(CastleAttack(delayAfterAnswerQuestion));
    }

    public void CorrectAnswer()
    {
        asking = false;
        canvas.HideQuestionPanel();

        StartCoroutine(PlayerAttack(delayAfterAnswerQuestion));
    }

    IEnumerator CastleAttack(float delay)
    {
        // The attack starts delayAfterAnswerQuestion after the answer; with defaults the player is
        // hit 6 s later and the outcome is checked 8 s later.
        yield return new WaitForSeconds(delay);

        for (int i = 0; i < castleAttacks.Length; i++)
        {
            // Stopping before playing restarts each effect from the beginning even if it is still
            // running.
            castleAttacks[i].Stop();
            castleAttacks[i].Play();
        }

        StartCoroutine(AttackHit(true));

        StartCoroutine(CheckAfterAttack(waitTimeForCastleAttack));
    }

    IEnumerator PlayerAttack(float delay)
    {
        yield return new WaitForSeconds(delay);

        for (int i = 0; i < playerAttacks.Length; i++)
        {
            playerAttacks[i].Stop();
            playerAttacks[i].Play();
        }

        StartCoroutine(AttackHit(false));

        StartCoroutine(CheckAfterAttack(waitTimeForPlayerAttack));
    }

    /// <summary>
    /// playerHasBeenHit true means the castle attacked. Damage lands after the delay and the bar
    /// animates to current over maximum, e.g. 80/100 gives 0.8 and 580/600 about 0.97.
    /// </summary>
    IEnumerator AttackHit(bool playerHasBeenHit)
    {
        if (playerHasBeenHit)
        {
            yield return new WaitForSeconds(timeForDamagePlayer);

            playerDamagedSound.Play();

            playerCurrentLife -= lifeLossPerAttack;
            StartCoroutine(canvas.ChangeLifeBarPercentage(true, playerCurrentLife / playerLife));
        }
        else
        {
            yield return new WaitForSeconds(timeForDamageCastle);

            castleDamagedSound.Play();

            castleCurrentLife -= lifeLossPerAttack;
            StartCoroutine(canvas.ChangeLifeBarPercentage(false, castleCurrentLife / castleLife));
        }
    }

    IEnumerator CheckAfterAttack(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Only one side takes damage per round, so at most one of these checks can newly be true.
        if(playerCurrentLife <= 0)
        {
            //Derrota
            StartCoroutine(CastleWin());
        }
        else if(castleCurrentLife <= 0)
        {
            //Victoria
            StartCoroutine(PlayerWin());
        }
        else
        {
            StartCoroutine(NewQuestion(0f));
        }
    }

    IEnumerator PlayerWin()
    {
        // This is read before UnlockNextSiege marks the place unlocked, since after that call the
        // new-siege popup could not be detected.
        bool newSiege = mapSiegeNumber < 8 && !ps.unlockedPlaces[mapSiegeNumber];
        UnlockNextSiege();

        castleDamaged.Play();


        // Rewards scale with the siege number minus 4, e.g. siege 6 grants twice experience and
        // coins, while the popups below show the base amounts.
        ps.AddExpToPlayer(experience * (mapSiegeNumber - 4));
        ps.AddCoinsToPlayer(coins* (mapSiegeNumber - 4));

        yield return new WaitForSeconds(5f);
        canvas.HideLifeBars(true);
        canvas.ShowEnd(true);

        SoundManager.Instance.PlaySfx("Win");

        yield return new WaitForSeconds(3f);
        ps.GetComponent<PlayerCanvasController>().ShowGeneralStats(true);

        canvas.ShowItem("Monedas", "Monedas", coins.ToString());
        canvas.ShowItem("Experiencia", "Exp", experience.ToString());
        if (newSiege)
            canvas.ShowItem("Nuevo Asedio", "Catapulta", string.Empty);

        canvas.ShowExitButton();
    }

    IEnumerator CastleWin()
    {
        playerDamaged.Play();
        yield return new WaitForSeconds(5f);
        canvas.HideLifeBars(true);
        canvas.ShowEnd(false);
        
        SoundManager.Instance.PlaySfx("Lose");

        yield return new WaitForSeconds(1f);

        canvas.ShowExitButton();

        ps.GetComponent<PlayerCanvasController>().ShowGeneralStats(true);
    }

    /// <summary>
    /// Only sieges below 8 are unlocked here. The stored value becomes this siege's index, which
    /// LoadUnlockedTowers treats as the top of the unlocked siege range.
    /// </summary>
    void UnlockNextSiege()
    {
        Debug.Log(mapSiegeNumber + " : " + !ps.unlockedPlaces[mapSiegeNumber]);
        if (mapSiegeNumber < 8 && !ps.unlockedPlaces[mapSiegeNumber])
        {
            // Unlock
            ps.unlockedPlaces[mapSiegeNumber] = true;
            //Records progress in PlayerPrefs
            Debug.Log("Siege number " + mapSiegeNumber + " Unlocked");
            ps.SaveUnlockedSieges(mapSiegeNumber);
        }
    }
}
