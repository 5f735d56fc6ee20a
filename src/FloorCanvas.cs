/*
 * Drives the floor canvas. Its Animator moves between the FloorBegin and FloorFinish states,
 * button 0 doubles as the continue control, and ShowItems lays out one panel per reward. Each
 * panel gets its icon from ItemImageCtrl. Power-ups go to the player at once, while the first coin
 * panel and the first experience panel later show MultipleSelection's floor totals. An extra
 * "Nueva Torre" panel appears when MultipleSelection reports a tower unlock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FloorCanvas : MonoBehaviour
{
    public TextMeshProUGUI statisticsText;
    public Button[] floorButtons;
    public Image continueArrow;
    public Animator floorCanvasAnimator;
    public TextMeshProUGUI messageText;

    [Header("Floor Items")]
    public Item[] possibleItems;
    public GameObject itemPanel;

    private PlayerStatistic ps;

    [HideInInspector]
    public bool coinsShown = false;
    [HideInInspector]
    public bool expShown = false;

    public Sprite newTowerSprite;

    /// <summary>
    /// Lets DeactivateStartBool change the animator only on its first call.
    /// </summary>
    bool start = true;

    // Start is called before the first frame update
    void Start()
    {
        // SetItem adds power-ups through this reference, so Start must have run before SetItem is
        // called.
        ps = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatistic>();
    }

    public void DeactivateStartBool()
    {
        if (start)
        {
            floorCanvasAnimator.SetBool("Started", false);
            floorCanvasAnimator.SetBool("FloorFinish", true);
            floorCanvasAnimator.SetBool("FloorBegin", false);

            start = false;
        }
    }

    public void SetFloorButton(int index, bool interactable)
    {
        floorButtons[index].interactable = interactable;

        // Button 0 also shows or hides the continue arrow by setting its alpha while keeping its
        // color.
        if(index == 0 && interactable)
        {
            continueArrow.color = new Color(continueArrow.color.r, continueArrow.color.g, continueArrow.color.b, 255);
        }
        else if (index == 0 && !interactable)
        {
            continueArrow.color = new Color(continueArrow.color.r, continueArrow.color.g, continueArrow.color.b, 0);
        }
    }

    public void SetBeginTrigger()
    {
        floorCanvasAnimator.SetBool("FloorBegin", true);
        floorCanvasAnimator.SetBool("FloorFinish", false);
    }

    public void SetEndTrigger()
    {
        floorCanvasAnimator.SetBool("FloorFinish", true);
        floorCanvasAnimator.SetBool("FloorBegin", false);
    }

    public void SetMessageText(string message)
    {
        messageText.SetText(message);
    }

    public void ShowItems(List<int> chestItems)
    {
        coinsShown = false;
        expShown = false;

        // Indices 4 and 5 are added to the caller's own list, so every layout ends with those two
        // panels. Calling again with the same list adds them again.
        chestItems.Add(4);
        chestItems.Add(5);
        for (int i = 0; i < chestItems.Count; i++)
        {
            GameObject cloned = Instantiate(itemPanel, transform.parent);
            SetItem(chestItems[i], cloned);

            if(i == 0)
            {
                // Only the first panel's button ends the floor animation.
                cloned.GetComponent<Button>().onClick.AddListener(SetEndTrigger);
            }
        }

        if(MultipleSelection.myInstance.mapTowerUnlocked)
        {
            Debug.Log("istanciando la imagen de la nueva torre");
            GameObject cloned = Instantiate(itemPanel, transform.parent);
            // The tower panel gets a fixed sprite and label. It goes through neither SetItem nor
            // any reward.
            cloned.GetComponentInChildren<ItemImageFinder>().GetComponent<Image>().sprite = newTowerSprite;
            cloned.GetComponentInChildren<TextMeshProUGUI>().SetText("Nueva Torre");
        }
    }

    public void SetItem(int itemIndex, GameObject panel)
    {
        Item item = possibleItems[itemIndex];
        Button btn = panel.GetComponentInChildren<Button>();
        // The icon comes from the ItemImageCtrl above the panel's button, looked up by item name.
        // A name it does not know gives a null sprite.
        panel.GetComponentInChildren<ItemImageFinder>().GetComponent<Image>().sprite = btn.gameObject.GetComponentInParent<ItemImageCtrl>().GetItemSprite(item.itemName);
        panel.GetComponentInChildren<TextMeshProUGUI>().SetText(item.itemName);
        // Only "powerup" items reach the player here. "coin" and "exp" panels only change their
        // label, and any other type is only displayed.
        if (item.type.Equals("powerup"))
        {
            ps.AddItemToPlayer(itemIndex, item.itemName);
        }
        else
        {
            if (item.type.Equals("coin"))
            {
                // ShowItems resets these flags, so only the first coin panel and the first exp
                // panel get the delayed total.
                if (!coinsShown) {
                    StartCoroutine(WaitAndShowCoins(panel));
                    coinsShown = true;
                }
            }
            else
            {
                if (item.type.Equals("exp") && !expShown)
                {
                    StartCoroutine(WaitAndShowExp(panel));
                    expShown = true;
                }
            }
        }
    }

    public IEnumerator WaitAndShowCoins(GameObject panel)
    {
        // After one second the item name on the panel is replaced by the coin total from
        // MultipleSelection.tempFloorCoins.
        yield return new WaitForSeconds(1);
        panel.GetComponentInChildren<TextMeshProUGUI>().SetText("Monedas: " + MultipleSelection.tempFloorCoins);
    }

    public IEnumerator WaitAndShowExp(GameObject panel)
    {
        yield return new WaitForSeconds(1);
        panel.GetComponentInChildren<TextMeshProUGUI>().SetText("Experiencia: " + MultipleSelection.tempExp);
    }
}
