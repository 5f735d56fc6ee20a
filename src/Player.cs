/*
 * Holds the player's name, title, avatar and progress. The first instance becomes singleton and
 * later ones destroy themselves in Awake. Start finds PlayerStatistic on the same object.
 * GetItemAmount reads counts from TriviaControl's item list. UpdateLocalPlayer copies the user
 * name and leyenda from TriviaControl.singleton.iPlayer, saves statistics, refreshes the
 * institution and updates the stats on the canvas.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    //Atributos
    public string username;
    public string title;
    public Sprite avatar;
    public PlayerStatistic inGameStats;
    
    public Institution institution;

    //Progreso del jugador
    public int houseLvl = 0;
    
    public Pquestion[] questions;

    public static Player singleton;

    public string towerTopic;

    private void Awake()
    {
        if(singleton != null)
        {
            // The return stops a destroyed duplicate from taking over the singleton.
            DestroyImmediate(this.gameObject);
            return;
        }
        singleton = this;
    }

    private void Start()
    {
        inGameStats = gameObject.GetComponent<PlayerStatistic>();
    }

    public int GetItemAmount(string itemName)
    {
        string currentItem;
        // A linear search by exact name: the first match wins, and an item missing from the list
        // counts as 0.
        for(int i = 0; i < TriviaControl.singleton.iListItem.Length; i++)
        {
            currentItem = TriviaControl.singleton.iListItem[i].name;
            if (currentItem.Equals(itemName))
            {
                return TriviaControl.singleton.iListItem[i].amount;
            }
        }

        return 0;
    }

    public void UpdateLocalPlayer()
    {
        username = TriviaControl.singleton.iPlayer.user.user;
        title = TriviaControl.singleton.iPlayer.leyenda;
        inGameStats.SaveStatistics();
        StartCoroutine(institution.SetStuff());
        GetComponent<PlayerCanvasController>().UpdateStats(inGameStats.playerExp, inGameStats.playerCoins);
    }
}
