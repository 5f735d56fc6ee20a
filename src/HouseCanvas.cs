/*
 * Fills and opens the info panel of one player's house when it is tapped, looking the player up by
 * the house object's name, and hides the panel with a delayed deactivation.
 */
using UnityEngine;
using TMPro;

public class HouseCanvas : MonoBehaviour
{
    public GameObject canvas;

    //Info playerRelated:
    public TextMeshProUGUI houseName;
    public TextMeshProUGUI playerTitle;
    public TextMeshProUGUI playerLevel;
    public TextMeshProUGUI playerExp;
    public TextMeshProUGUI playerDescription;

    public void ShowHouseInfo()
    {
        // Houses are named 1, 2, 3 and so on by PlayerHouseCreator, so the name minus one indexes
        // the player list.
        int playerIndex = int.Parse(gameObject.name) - 1;

        canvas.SetActive(true);
        int pexp;

        houseName.SetText("Hogar de "+ TriviaControl.singleton.iJugadoresPorInstitucion[playerIndex].user.user);

        // For the local player the larger of the listed and in-game experience is shown; for
        // example, listed 120 and in-game 150 shows 150.
        if (TriviaControl.singleton.iJugadoresPorInstitucion[playerIndex].user.user == Player.singleton.username)
        {
            if(TriviaControl.singleton.iJugadoresPorInstitucion[playerIndex].experience < Player.singleton.inGameStats.playerExp)
            {
                pexp = Player.singleton.inGameStats.playerExp;
            }
            else
            {
                pexp = TriviaControl.singleton.iJugadoresPorInstitucion[playerIndex].experience;
            }
        }
        else
        {
            pexp = TriviaControl.singleton.iJugadoresPorInstitucion[playerIndex].experience;
        }

        playerExp.SetText(pexp.ToString());

        // The level is computed from the shown experience.
        playerLevel.SetText("Nivel: " + Player.singleton.inGameStats.CalculatePlayerLevel(pexp));
        playerDescription.text = "Este es el humilde hogar de uno de los sabios";

        canvas.GetComponent<BuildingCanvas>().ShowCanvas();
    }

    public void HideBuildingInfo()
    {
        GetComponent<Animator>().SetBool("ShowInfo", false);
        // The canvas is switched off 1.2 seconds later, by method name, so the hide animation can
        // play first.
        Invoke("DeactiveCanvas", 1.2f);
    }

    void DeactiveCanvas()
    {
        GetComponentInChildren<HouseCanvas>().canvas.SetActive(false);
    }
}
