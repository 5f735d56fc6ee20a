using UnityEngine;

/// <summary>
/// Opens or closes the side panel with a mostly horizontal swipe of the first touch.
/// </summary>
public class HelperCanvasScript : MonoBehaviour
{

    Animator anim;
    bool touched;
    Vector2 startPos, nextPos;
    public float minimunDistanceSqr = 10;
    public float maximunMovementY = 10;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void ToggleSideScroll(bool show)
    {
        anim.SetBool("Show", show);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touches.Length == 0)
        {
            return;
        }

        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            startPos = Input.GetTouch(0).position;
            nextPos = startPos;
            touched = true;

            Debug.Log("Began");
        }

        if (touched)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                nextPos = Input.GetTouch(0).position;
                Debug.Log("Moved");
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // `nextPos` starts at the touch's own start and is updated only on Moved phases,
                // so a tap with no movement measures no distance.
                Vector2 moved = nextPos - startPos;
                startPos = nextPos;

                // The swipe must exceed the squared-distance threshold and stay within the
                // vertical limit. A right swipe hides the panel and a left swipe shows it.
                if (moved.sqrMagnitude > minimunDistanceSqr && Mathf.Abs(moved.y) < maximunMovementY)
                {
                    if (moved.x > 0)
                    {
                        ToggleSideScroll(false);
                    }
                    else
                    {
                        ToggleSideScroll(true);
                    }
                }

                touched = false;

                Debug.Log("Ended");
            }
        }

        // Clears the flag on any touch end, even one that began before tracking started.
        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            touched = false;
        }
    }
}
