/*
 * Holds the player's level, experience, coins, item counts and unlocked places, kept alive across
 * scenes as the single instance in myIstance. Coin and experience changes start from the values in
 * TriviaControl.singleton.iPlayer and write back there, then SaveStatistics recomputes the level
 * and sends the user update. Item counts live in amountOfItems, whose positions follow the order
 * set in SetItems, and changes are pushed through EditItem. Unlocked places share one bool list in
 * which towers, sieges from 5 and roads from 8 take separate index ranges, restored from
 * PlayerPrefs in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Player))]
public class PlayerStatistic : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys itself in Awake.
    /// </summary>
    public static PlayerStatistic myIstance;
    
    [HideInInspector]
    public int lastTowerPlayed = 1, lastSiegePlayer = 5, lastRoadPlayer = 8;
    public int playerLevel = 1;
    public int playerExp;
    public int playerCoins;

    public List<Item> playerInventory;
    /// <summary>
    /// Positions follow SetItems: 0 is "50/50", 4 and 5 are "Ticket5" and "Ticket6", up to 9.
    /// </summary>
    public List<int> amountOfItems;

    /// <summary>
    /// Entry n-1 is the experience bound checked for level n.
    /// </summary>
    public int[] expRequiredToLvlUp;

    [Header("Unlocked Places (Not ticket)")]
    public List<bool> unlockedPlaces;

    [Header("Leveling control")]
    public int possibleLevels = 10;

    private void Awake()
    {
        LoadUnlockedTowers();

        // A second PlayerStatistic, such as one in a reloaded scene, is removed at once so
        // myIstance stays the persistent one.
        if(myIstance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            myIstance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Start()
    {
        UpdatePlayerStatsCanvas();
    }

    public void AddItemToPlayer(int itemIndex)
    {
        amountOfItems[itemIndex]++;
    }

    /// <summary>
    /// Ticket5 and Ticket6 are stored one position below the caller's index, e.g. a call with 5 and
    /// "Ticket5" updates amountOfItems[4]. The new count is copied to every iListItem entry with
    /// that name and sent through EditItem with that entry's id.
    /// </summary>
    public void AddItemToPlayer(int itemIndex, string itemName)
    {
        if (itemName.Equals("Ticket5") || itemName.Equals("Ticket6"))
        {
            itemIndex--;
        }
        amountOfItems[itemIndex]++;

        for (int i = 0; i < TriviaControl.singleton.iListItem.Length; i++)
        {
            if (TriviaControl.singleton.iListItem[i].name.Equals(itemName))
            {
                TriviaControl.singleton.iListItem[i].amount = amountOfItems[itemIndex];
                Debug.Log("Additem to player is calling edit item");
                TriviaControl.singleton.EditItem(amountOfItems[itemIndex], "" + TriviaControl.singleton.iListItem[i].id); 
            }
        }
    }

    // Función que suma una cantidad especifica de un item a un jugador y actualiza la BD
    public void AddItemsToPlayer(int itemIndex, string itemName, int amount)
    {
        if (itemName.Equals("Ticket5") || itemName.Equals("Ticket6"))
        {
            itemIndex--;
        }
        amountOfItems[itemIndex] += amount;

        for (int i = 0; i < TriviaControl.singleton.iListItem.Length; i++)
        {
            if (TriviaControl.singleton.iListItem[i].name.Equals(itemName))
            {
                Debug.Log("Additems to player is calling edit item");
                TriviaControl.singleton.iListItem[i].amount = amountOfItems[itemIndex];
                TriviaControl.singleton.EditItem(amountOfItems[itemIndex], "" + TriviaControl.singleton.iListItem[i].id);
            }
        }
    }

    /// <summary>
    /// Reads each count from the Player's lookup by name; this order fixes the meaning of every
    /// amountOfItems index.
    /// </summary>
    public void SetItems()
    {
        amountOfItems[0] = Player.singleton.GetItemAmount("50/50");
        amountOfItems[1] = Player.singleton.GetItemAmount("Ver Respuesta");
        amountOfItems[2] = Player.singleton.GetItemAmount("Congela Tiempo");
        amountOfItems[3] = Player.singleton.GetItemAmount("Cambia Pregunta");
        amountOfItems[4] = Player.singleton.GetItemAmount("Ticket5");
        amountOfItems[5] = Player.singleton.GetItemAmount("Ticket6");
        amountOfItems[6] = Player.singleton.GetItemAmount("Forja de Novato");
        amountOfItems[7] = Player.singleton.GetItemAmount("Mesa de Trabajo de Cuero");
        amountOfItems[8] = Player.singleton.GetItemAmount("Biblioteca de Aprendiz");
        amountOfItems[9] = Player.singleton.GetItemAmount("Mesa de Ajustes de Principiante");


    }
    // Función que carga lo items del player desde PlayerPrefs en caso de estar offline
    public void SetItemsOff()
    {
        amountOfItems[0] = PlayerPrefs.GetInt("offItem_50/50");
        amountOfItems[1] = PlayerPrefs.GetInt("offItem_Ver Respuesta");
        amountOfItems[2] = PlayerPrefs.GetInt("offItem_Congela Tiempo");
        amountOfItems[3] = PlayerPrefs.GetInt("offItem_Cambia Pregunta");
        amountOfItems[4] = PlayerPrefs.GetInt("offItem_Ticket5");
        amountOfItems[5] = PlayerPrefs.GetInt("offItem_Ticket6");
        amountOfItems[6] = PlayerPrefs.GetInt("offItem_Forja de Novato");
        amountOfItems[7] = PlayerPrefs.GetInt("offItem_Mesa de Trabajo de Cuero");
        amountOfItems[8] = PlayerPrefs.GetInt("offItem_Biblioteca de Aprendiz");
        amountOfItems[9] = PlayerPrefs.GetInt("offItem_Mesa de Ajustes de Principiante");
    }

    /// <summary>
    /// Unlike the add methods, the index is used directly for both amountOfItems and iListItem,
    /// with no ticket shift. A count at 0 becomes -1 locally and is not sent, because EditItem runs
    /// only for counts of 0 or more.
    /// </summary>
    public void SubstractItemToPlayer(int index)
    {
        Debug.Log("Click on button");
        amountOfItems[index]--;
        TriviaControl.singleton.iListItem[index].amount = amountOfItems[index];
        Debug.Log("Substract item to player is calling edit item");
        if (amountOfItems[index] >= 0)
        {
            TriviaControl.singleton.EditItem(amountOfItems[index], "" + TriviaControl.singleton.iListItem[index].id);

        }
    }

    /// <summary>
    /// Starts from the coins in iPlayer rather than the local field, e.g. 150 plus 50 stores 200 in
    /// both before saving and refreshing the canvas.
    /// </summary>
    public void AddCoinsToPlayer(int amount)
    {
        playerCoins = TriviaControl.singleton.iPlayer.coins;
        playerCoins += amount;
        TriviaControl.singleton.iPlayer.coins = playerCoins;
        SaveStatistics();

        UpdatePlayerStatsCanvas();
    }

    /// <summary>
    /// Level rises by at most one per call, e.g. thresholds {100, 300}, level 1 and 90 exp plus 20
    /// gives 110 ≥ 100, so level 2. SaveStatistics then recomputes the level from the new total.
    /// </summary>
    public void AddExpToPlayer(int amount)
    {
        playerExp = TriviaControl.singleton.iPlayer.experience;
        playerExp += amount;
        TriviaControl.singleton.iPlayer.experience = playerExp;

        if (playerExp >= expRequiredToLvlUp[playerLevel - 1])
        {
            if (playerLevel < expRequiredToLvlUp.Length)
                playerLevel++;
        }
        
        SaveStatistics();
        UpdatePlayerStatsCanvas();
    }

    /// <summary>
    /// Refreshes coins and experience from iPlayer, recomputes the level and sends coins and
    /// experience as strings with the current leyenda and avatar.
    /// </summary>
    public void SaveStatistics()
    {
        playerCoins = TriviaControl.singleton.iPlayer.coins;
        playerExp = TriviaControl.singleton.iPlayer.experience;
        playerLevel = CalculatePlayerLevel(playerExp);
        TriviaControl.singleton.UpdateUser(playerCoins.ToString(), playerExp.ToString(), TriviaControl.singleton.iPlayer.leyenda, TriviaControl.singleton.iPlayer.avatar);
    }

    public void UpdatePlayerStatsCanvas()
    {
        GetComponent<PlayerCanvasController>().UpdateStats(playerExp, playerCoins);
    }

    /// <summary>
    /// Returns the first level whose threshold is at least playerExp, or the threshold count when
    /// experience is above all of them, e.g. thresholds {100, 300} give level 1 for 100 exp and 2
    /// for 350.
    /// </summary>
    public int CalculatePlayerLevel()
    {
        bool foundLvl = false;
        int returnLvl = -1;
        int count = 0;

        do
        {
            if (expRequiredToLvlUp[count] >= playerExp && count < expRequiredToLvlUp.Length)
            {
                returnLvl = count + 1;

                foundLvl = true;
            }
            else
            {
                count++;

                if (count >= expRequiredToLvlUp.Length)
                {
                    returnLvl = count;
                    foundLvl = true;
                }
            }
        } while (!foundLvl);

        return returnLvl;
    }

    /// <summary>
    /// Returns count+1 for the first index below possibleLevels whose threshold is at least the
    /// given experience, e.g. thresholds {100, 300} and 250 exp give 2.
    /// </summary>
    public int CalculatePlayerLevel(int _playerExp)
    {
        bool foundLvl = false;
        int returnLvl = -1;
        int count = 0;

        do
        {
            if (count < possibleLevels && expRequiredToLvlUp[count] >= _playerExp)
            {
                returnLvl = count + 1;

                foundLvl = true;
            }
            else
            {
                count++;

                if (count > expRequiredToLvlUp.Length)
                {
                    returnLvl = count - 1;
                    foundLvl = true;
                }
            }
        } while (!foundLvl);

        return returnLvl;
    }

    /// <summary>
    /// These setters change only the in-memory fields; nothing here writes them to PlayerPrefs.
    /// </summary>
    public void UpdateLasTowerPlayer(int towerIndex)
    {
        lastTowerPlayed = towerIndex;
    }

    public void UpdateLasSiegePlayer(int siegeIndex)
    {
        lastSiegePlayer = siegeIndex;
    }

    public int GetLastRoad()
    {
        return lastRoadPlayer;
    }

    public void UpdateLasRoadPlayer(int roadIndex)
    {
        lastRoadPlayer = roadIndex;
    }

    /// <summary>
    /// Each value stored is the highest unlocked index of its range, which LoadUnlockedTowers
    /// expands back into the list.
    /// </summary>
    public void SaveUnlockedTowers(int unlockedTowers)
    {
        PlayerPrefs.SetInt("unlockedTowers", unlockedTowers);
    }

    public void SaveUnlockedSieges(int unlockedSieges)
    {
        PlayerPrefs.SetInt("unlockedSieges", unlockedSieges);
    }

    public void SaveUnlockedRoads(int unlockedRoads)
    {
        PlayerPrefs.SetInt("unlockedRoads", unlockedRoads);
    }

    public void LoadUnlockedTowers()
    {
        // A missing key reads 0, so index 0 is always unlocked. The siege and road loops start at
        // 5 and 8, so a stored value below the start unlocks nothing, and a stored siege value of
        // 6 unlocks 5 and 6.
        int unlockedTowers = PlayerPrefs.GetInt("unlockedTowers");
        for(int i = 0; i <= unlockedTowers; i++)
        {
            unlockedPlaces[i] = true;
        }

        int unlockedSieges = PlayerPrefs.GetInt("unlockedSieges");
        for (int i = 5; i <= unlockedSieges; i++)
        {
            unlockedPlaces[i] = true;
        }

        int unlockedRoads = PlayerPrefs.GetInt("unlockedRoads");
        for (int i = 8; i <= unlockedRoads; i++)
        {
            unlockedPlaces[i] = true;
        }
    }
}
