/*
 * Shows the institution's name, experience, level and player count in a stats panel that an
 * animator flag slides in or out. The values are copied as strings from the player's Institution
 * on Start and again each time the panel is shown.
 */
using UnityEngine;
using TMPro;

public class InstitutionCanvas : MonoBehaviour
{
    [HideInInspector]
    public Institution insti;

    public LayerMask uiLayer;

    //Info institutionRelated:
    [Header("Institution statistics:")]
    public GameObject InstiStatsPanel;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI ExpeText;
    public TextMeshProUGUI LvlText;
    public TextMeshProUGUI playersText;

    string instiName;
    string instiExpe;
    string instiLevel;
    string instiPlayers;

    private void Awake()
    {
        insti = Player.singleton.GetComponentInChildren<Institution>();
    }

    void Start()
    {
        GetInstStatistics();
    }

    public void GetInstStatistics()
    {
        instiName = insti.instName;
        instiExpe = insti.instExperience.ToString();
        instiLevel = insti.instLevel.ToString();
        instiPlayers = insti.amountOfPlayers.ToString();
    }

    public void ShowInstStats()
    {
        // Values are read again here because Start may run before the Institution has finished
        // filling them.
        GetInstStatistics();

        NameText.SetText(instiName);
        ExpeText.SetText(instiExpe);
        LvlText.SetText(instiLevel);
        playersText.SetText(instiPlayers);
        
        InstiStatsPanel.GetComponent<Animator>().SetBool("ShowStats", true);
    }

    public void HideInstStats()
    {
        InstiStatsPanel.GetComponent<Animator>().SetBool("ShowStats", false);
    }
}
