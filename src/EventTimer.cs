/*
 * Runs a cooldown for claiming one ticket item. The next claim time is kept in PlayerPrefs under
 * the item index, and a self-restarting coroutine refreshes the countdown text each second. Once
 * that time is reached the button is enabled, and a click gives the ticket, saves a new time hours
 * ahead and starts the refresh again.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System;
using UnityEngine.UI;

public class EventTimer : MonoBehaviour
{
    public int itemIndex;
    public double hours;
    DateTime myDate;
    public TextMeshProUGUI myText;
    public Button ticketButton;
    DateTime now;
    PlayerStatistic ps;
    private bool hasListener;

    public bool simulate;

    private void Awake()
    {
        ps = Player.singleton.inGameStats;
    }

    private void Start()
    {
        now = System.DateTime.Now;
        
        // With no saved value the default is the current time, so on a first run the ticket shows
        // as available.
        myDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(string.Empty + itemIndex, now.ToBinary().ToString())));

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
                // hasListener keeps the click handler from being added again on later refreshes.
                ticketButton.onClick.AddListener(() => GiveTicketToPlayer(itemIndex));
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

                // Example: 1 day, 3 h and 5 min left shows "Próximo: 01:03:05"; under a day only
                // hours and minutes are shown.
                if (remainingTime.Days > 0)
                {
                    myText.SetText("Próximo: " + remainingTime.Days.ToString("00") + ":" + hours.ToString("00") + ":" + minutes.ToString("00"));
                }
                else
                {
                    myText.SetText("Próximo: " + hours.ToString("00") + ":" + minutes.ToString("00"));
                }

            }
            else if (DateTime.Compare(now, myDate) >= 0)
            {
                myText.SetText("Disponible!");

                ticketButton.interactable = true;

                if (!hasListener)
                {
                    ticketButton.onClick.AddListener(() => GiveTicketToPlayer(itemIndex));
                    hasListener = true;
                }
            }
        }
        
        yield return new WaitForSeconds(1f);
        // Each pass starts a new run of this coroutine after one second.
        StartCoroutine(CalculateRemainingTime());
    }

    public void GiveTicketToPlayer(int itemIndex)
    {
        ps.AddItemToPlayer(itemIndex, "Ticket"+itemIndex);
        ticketButton.interactable = false;
        
        now = DateTime.Now;
        // The new claim time is hours after now, saved as a binary DateTime string.
        myDate = now.AddHours(hours);
        
        PlayerPrefs.SetString(string.Empty + itemIndex, myDate.ToBinary().ToString());

        StopCoroutine(CalculateRemainingTime());
        StartCoroutine(CalculateRemainingTime());
    }
}
