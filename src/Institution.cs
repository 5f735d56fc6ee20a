/*
 * Holds the institution's stats and which of its buildings are unlocked. SetStuff waits until
 * TriviaControl reports the player list is ready, then fills the name, total experience, level and
 * player count, and rebuilds the unlock flags. AddExpToIns raises experience and may unlock the
 * next item, then requests a fresh player list and reruns SetStuff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Institution : MonoBehaviour
{
    [Header("Stats")]
    public string instName;
    public int instExperience;
    public int instLevel;

    [Header("Stuff")]
    [Tooltip("All the items")]
    public List<buildings> institutionBuildings;
    [Tooltip("Unlocked items has more than 0")]
    public List<bool> unlockedPassives;
    [Tooltip("Exp Required To Unlock items")]
    public List<int> expToUnlock;
    [Tooltip("Level of the institution")]

    [Header("Player-Related Stuff")]
    public Pplayer[] players;
    public int amountOfPlayers;

    [Header("Passive Passive")]
    [Tooltip("This passive gives experience to players")]
    public buildings WindMill;

    public float WindMillExp = 2;
    
    void Start()
    {
        
    }

    public IEnumerator SetStuff()
    {
        yield return new WaitUntil(() => TriviaControl.singleton.bListJugadoresInstitucion == true);

        instName = TriviaControl.singleton.iPlayer.institution.name;
        instExperience = CalculateInstitutionExp(TriviaControl.singleton.iJugadoresPorInstitucion);
        instLevel = CalculateInstitutionLevel(TriviaControl.singleton.iJugadoresPorInstitucion);
        amountOfPlayers = TriviaControl.singleton.iJugadoresPorInstitucion.Length;

        SetBuildings();

    }

    public void SetBuildings()
    {
        // Rebuilt on each call: one flag per building, true when instExperience reaches that
        // index's threshold, so expToUnlock needs at least as many entries. Example: exp 300 with
        // thresholds 0, 250, 500 gives true, true, false.
        unlockedPassives = new List<bool>(institutionBuildings.Count);
        for (int i = 0; i < institutionBuildings.Count; i++)
        {
            unlockedPassives.Add(false);
        }

        for (int i = 0; i < institutionBuildings.Count; i++)
        {
            if (instExperience >= expToUnlock[i])
            {
                unlockedPassives[i] = true;
            }
            else
            {
                unlockedPassives[i] = false;
            }
        }
    }

    public void AddExpToIns(int amount)
    {
        instExperience += amount;
        
        // instLevel must be at least 1. The threshold at index instLevel - 1 unlocks that same
        // index, and the level only rises while it is below expToUnlock.Count.
        if(instExperience >= expToUnlock[instLevel - 1])
        {
            if (instLevel < expToUnlock.Count)
            {
                UnlockItem();
                instLevel += 1;
            }
        }

        // Clearing the flag makes the restarted SetStuff wait for the new list, and it then
        // recomputes experience and level from that list.
        TriviaControl.singleton.bListJugadoresInstitucion = false;

        TriviaControl.singleton.GetJugadoresPorInstitucion();

        StartCoroutine(SetStuff());
    }

    void UnlockItem()
    {
        unlockedPassives[instLevel - 1] = true;
    }

    public bool HasPassive(buildings building)
    {
        int myBuildingIndex = institutionBuildings.IndexOf(building);

        // The building must be in institutionBuildings; otherwise IndexOf gives -1 and the lookup
        // throws.
        return unlockedPassives[myBuildingIndex];
    }

    public int CalculateInstitutionExp(Pplayer[] players)
    {
        int iExp = 0;
        // Sums all listed experience; the local player's entry counts as the larger of the listed
        // and in-game values.
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].user.user == Player.singleton.username)
            {
                if(players[i].experience < Player.singleton.inGameStats.playerExp)
                {
                    iExp += Player.singleton.inGameStats.playerExp;
                }
                else
                {
                    iExp += players[i].experience;
                }
            }
            else
            {
                iExp += players[i].experience;
            }
        }

        return iExp;
    }

    public int CalculateInstitutionLevel(Pplayer[] players)
    {
        // Reads instExperience rather than the players argument, so that field must be set first.
        // Finds the first threshold at or above it: with thresholds 0, 250, 500, exp 300 stops at
        // index 2 and gives level 3. Exp 600 passes all three and also gives level 3. The loop
        // runs at least once, so expToUnlock needs at least one entry.
        bool found = false;
        int i = 0;

        do
        {
            if (expToUnlock[i] >= instExperience)
            {
                found = true;
            }
            else
            {
                i++;
            }
        } while (!found && i < expToUnlock.Count);

        if (!found)
        {
            i -= 1;
        }

        return i + 1;
    }
}
