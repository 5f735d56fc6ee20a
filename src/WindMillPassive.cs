/*
 * Runs a cooldown for an experience reward. The next claim time is kept in PlayerPrefs under a
 * fixed key, and a self-restarting coroutine refreshes the countdown text every second. Once that
 * time is reached the button is enabled, and a click gives the experience, saves a new time hours
 * ahead and starts the refresh again.
 */
using UnityEngine;
using TMPro;
using System;
using System.Collections;
using UnityEngine.UI;

public class WindMillPassive : MonoBehaviour
{
    int expAmount;
    public double hours;
    DateTime myDate;
    public TextMeshProUGUI myText;
    public Button ticketButton;
    DateTime now;
    PlayerStatistic ps;
    bool hasListener;

    public bool simulate;

    private void Awake()
    {
        ps = Player.singleton.inGameStats;

        float insExp = Player.singleton.institution.instExperience;
        // The reward is 5000 plus 5% of institution experience, rounded; for example, 3000 gives
        // 5000 + 150 = 5150. It is set once here, so later institution gains don't change it while
        // this object lives.
        expAmount = 5000 + Mathf.RoundToInt(insExp * 0.05f);
    }

    private void Start()
    {
        now = System.DateTime.Now;

        // With nothing saved the default is now, so the reward shows as available at once.
        myDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("WindMillPassive", now.ToBinary().ToString())));

        StartCoroutine(CalculateRemainingTime());
    }

    public void GiveExpToPlayer(int expToGive)
    {
        Debug.Log("ExpToGive: " + expToGive);

        ps.AddExpToPlayer(expToGive);
        ticketButton.interactable = false;

        now = DateTime.Now;
        myDate = now.AddHours(hours);

        PlayerPrefs.SetString("WindMillPassive", myDate.ToBinary().ToString());

        StopCoroutine(CalculateRemainingTime());
        StartCoroutine(CalculateRemainingTime());
    }

    public IEnumerator CalculateRemainingTime()
    {
        now = DateTime.Now;

        if (simulate)
        {
            myText.SetText("Disponible!");

            ticketButton.interactable = true;

            if (!hasListener)
            {
                // hasListener keeps the handler from being added again on each refresh; the
                // handler reads expAmount at click time.
                ticketButton.onClick.AddListener(() => GiveExpToPlayer(expAmount));
                hasListener = true;
            }
        }
        else
        {
            if (DateTime.Compare(now, myDate) < 0)
            {
                TimeSpan remainingTime = myDate.Subtract(DateTime.Now);

                int hours = remainingTime.Hours;
                int minutes = remainingTime.Minutes;
                int seconds = remainingTime.Seconds;

                if (remainingTime.Days > 0)
                {
                    // Example: 2 days, 4 h and 30 min left shows 02:04:30; under a day only hours
                    // and minutes are shown.
                    myText.SetText(remainingTime.Days.ToString("00") + ":" + hours.ToString("00") + ":" + minutes.ToString("00"));
                }
                else
                {
                    myText.SetText(hours.ToString("00") + ":" + minutes.ToString("00"));
                }

            }
            else if (DateTime.Compare(now, myDate) >= 0)
            {
                myText.SetText("Disponible!");

                ticketButton.interactable = true;

                if (!hasListener)
                {
                    ticketButton.onClick.AddListener(() => GiveExpToPlayer(expAmount));
                    hasListener = true;
                }
            }
        }

        yield return new WaitForSeconds(1f);
        StartCoroutine(CalculateRemainingTime());
    }
}
