/*
 * Runs a crafting shop slot that sells an item for coins and then locks it for a cooldown of
 * hours. Start loads the unlock time saved in PlayerPrefs under "TC" plus itemName.
 * CalculateRemainingTime refreshes the button every second, showing a countdown while the slot is
 * locked and the price once it unlocks. A click goes through PrepareItem and BuyItem to
 * ComprarItem, which confirms through YesNoControl, adds the item, deducts coins, stores the new
 * unlock time and refreshes the inventory entry.
 */
using System.Collections;
using System.Net.Mime;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using System;

public class ItemArmeria : MonoBehaviour {
    public int itemIndex;
    public int itemPrice;
    public string itemName;
    public double hours;
    DateTime myDate;
    public TextMeshProUGUI myText;
    public Button itemButton;
    DateTime now;
    PlayerStatistic ps;
    bool hasListener;

    public bool simulate;
    public GameObject imagenMonedas;
    public GameObject imagenTiempo;
	public InventoryItem inventoryItem;

    private void Awake()
    {
        ps = PlayerStatistic.myIstance;
    }
    void Start () {
        
        now = DateTime.Now;
        // When no time is saved, the default is now, so a fresh item starts unlocked. The value is
        // stored as DateTime.ToBinary text.
        myDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("TC"+itemName, now.ToBinary().ToString())));
        StartCoroutine(CalculateRemainingTime());
    }
    public IEnumerator CalculateRemainingTime()
    {
        now = DateTime.Now;
        // With simulate set, the cooldown is ignored and the price is always shown as buyable.
        if (simulate)
        {
            myText.SetText(string.Empty+itemPrice);
            itemButton.interactable = true;
            // hasListener stops the click handler from being added again on each tick, and
            // RemoveAllListeners first clears any handler set elsewhere.
            if (!hasListener)
            {
                itemButton.onClick.RemoveAllListeners();
                itemButton.onClick.AddListener(() => { PrepareItem(itemIndex, itemName); });
                hasListener = true;
            }
        }
        else
        {
            if (DateTime.Compare(now, myDate) < 0)
            {
                imagenMonedas.SetActive(false);
                imagenTiempo.SetActive(true);

                TimeSpan span = myDate.Subtract(DateTime.Now);
                int hours = span.Hours;
                int min = span.Minutes;
                itemButton.interactable = false;
                // Days appear only when the wait is a day or more. For example, 26h30m shows
                // 01:02:30 and 5h30m shows 05:30.
                if (span.Days > 0)
                {
                    myText.SetText(span.Days.ToString("00") + ":" + hours.ToString("00") + ":" + min.ToString("00"));
                }
                else
                {
                    myText.SetText(hours.ToString("00") + ":" + min.ToString("00"));
                }
            }
            else if (DateTime.Compare(now, myDate) >= 0)
            {
                imagenMonedas.SetActive(true);
                imagenTiempo.SetActive(false);

                myText.SetText(string.Empty + itemPrice);
                itemButton.interactable = true;
                if (!hasListener)
                {
                    itemButton.onClick.RemoveAllListeners();
                    itemButton.onClick.AddListener(() => { PrepareItem(itemIndex, itemName); });
                    hasListener = true;
                }
            }
        }
        // Each pass waits one second and then starts a fresh copy of itself, so the refresh
        // repeats for as long as the coroutine keeps running.
        yield return new WaitForSeconds(1);
        StartCoroutine(CalculateRemainingTime());

    }

    public void PrepareItem(int iIndex, string iName)
    {
        hasListener = false;
        // hasListener was just set to false, so the check depends on coins alone, and the item is
        // bought only when Player's coins cover itemPrice.
        if (Player.singleton.inGameStats.playerCoins >= itemPrice && !hasListener)
        {
            BuyItem(itemIndex, itemName);
            hasListener = true;
        }
    }

    public void BuyItem(int iIndex, string iName)
    {
        StartCoroutine(ComprarItem(iIndex,iName));
    }

    public IEnumerator ComprarItem(int iIndex, string iName)
    {
        YesNoControl.singleton.ShowYesNOQuestion("Los materiales para crear este objeto cuestan " + itemPrice + " monedas. ¿Deseas continuar?");

        yield return new WaitUntil(() => YesNoControl.singleton.answered == true);

        if (YesNoControl.singleton.GetUserResponse())
        {
            
            ps.AddItemToPlayer(iIndex, iName);
			

            itemButton.interactable = false;
            now = DateTime.Now;
            myDate = now.AddHours(hours);
            TriviaControl.singleton.iPlayer.coins = TriviaControl.singleton.iPlayer.coins - itemPrice;
			Player.singleton.inGameStats.SaveStatistics();
            Player.singleton.inGameStats.UpdatePlayerStatsCanvas();
            
            now = DateTime.Now;
            // The unlock time is now plus hours, so hours = 2.5 at 10:00 gives 12:30. It is stored
            // under the same key that Start reads.
            myDate = now.AddHours(hours);
            PlayerPrefs.SetString("TC"+itemName, myDate.ToBinary().ToString());
            StopCoroutine(CalculateRemainingTime());
            itemButton.onClick.RemoveAllListeners();

            StartCoroutine(CalculateRemainingTime());

            ErrorControl.singleton.MostrarError("Recuerda que cada que crees un objeto de este tipo deberás esperar un tiempo antes que puedas volver a crear otro.");

			UpdateInventory();
            
        }
    }

	public void UpdateInventory(){
		StartCoroutine(inventoryItem.UpdateItemQuantity());
	}
	
}
