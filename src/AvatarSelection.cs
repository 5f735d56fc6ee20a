/*
 * Runs a sliding avatar picker. Start collects the layout's child Images and wires the arrow and
 * OK buttons. The arrows change selectedAvatar and move a padding target by one avatar width.
 * Update eases the layout's left padding toward that target, which slides the row. Ok copies the
 * chosen sprite to the signup panel, stores the index and closes the picker through the Animator
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AvatarSelection : MonoBehaviour
{
    [Header("Read Only")]
    public int selectedAvatar;

    public HorizontalLayoutGroup layout;
    /// <summary>
    /// Step size for one selection change, taken from the first avatar's LayoutElement; every
    /// avatar is assumed to be this wide.
    /// </summary>
    private float avatarWidth;

    /// <summary>
    /// Target left padding; it starts at 0 and is negative once the selection moves right.
    /// </summary>
    private float nextPadding;
    private float currentPadding;

    public Button leftArrow;
    public Button rightArrow;
    public Button ok;

    public float transitionSpeed = 2f;

    private List<Image> avatars;

    public Image signupPanelAvatar;

    public Animator canvasAnimator;

    public ControlDB controldb;

    // Start is called before the first frame update
    void Start()
    {
        avatars = new List<Image>();
        foreach (Transform t in layout.transform)
        {
            avatars.Add(t.GetComponent<Image>());
        }

        // Requires at least one child under the layout, or indexing the empty list throws.
        avatarWidth = avatars[0].GetComponent<LayoutElement>().preferredWidth;
        currentPadding = layout.padding.left;

        leftArrow.onClick.AddListener(() =>
        {
            MoveLeft();
        });

        rightArrow.onClick.AddListener(() =>
        {
            MoveRight();
        });

        ok.onClick.AddListener(() =>
        {
            Ok();
        });

        CheckArrows();
    }

    public void MoveRight()
    {

        if (selectedAvatar < avatars.Count - 1)
        {
            // Example: with width 200, moving from avatar 0 to avatar 2 sets nextPadding to -400,
            // so the row shifts two slots left.
            nextPadding -= avatarWidth ;
            selectedAvatar += 1;
            CheckArrows();
        }


    }

    public void MoveLeft()
    {
        if (selectedAvatar > 0)
        {
            nextPadding += avatarWidth ;
            selectedAvatar -= 1;

            CheckArrows();
        }
    }

    private void CheckArrows()
    {
        if (selectedAvatar == 0)
        {
            
            rightArrow.interactable = true;
            leftArrow.interactable = false;
        }
        else if (selectedAvatar == avatars.Count - 1)
        {
            
            rightArrow.interactable = false;
            leftArrow.interactable = true;
        }
        
        else
        {
            rightArrow.interactable = true;
            leftArrow.interactable = true;
        }
    }

    public void Ok()
    {
        signupPanelAvatar.sprite = avatars[selectedAvatar].sprite;
        // The stored index is later sent as the avatar value when a user registers.
        PlayerPrefs.SetInt("DefAvatar", selectedAvatar);
        HideAvatarSelection();
        
    }
    
    public void ShowAvatarSelection()
    {
        canvasAnimator.SetBool("Selecting", true);
        
    }
    
     private void HideAvatarSelection()
    {
        canvasAnimator.SetBool("Selecting", false);
        
    }


    // Update is called once per frame
    void Update()
    {
        // With transitionSpeed 2 at 60 fps the factor is about 0.033, so each frame covers roughly
        // 3% of the remaining gap.
        currentPadding = Mathf.Lerp(currentPadding, nextPadding, transitionSpeed * Time.deltaTime);
        int newPadding = Mathf.RoundToInt(currentPadding);
        // Only left padding is kept. Assigning a new RectOffset through the property lets the
        // layout group mark itself for rebuild.
        RectOffset newRectOffset = new RectOffset(newPadding, 0, 0, 0);

        layout.padding = newRectOffset;
    }

}
