/*
 * Moves the camera over a ground plane from touch input, using three modes that Update runs each
 * frame. The first is a finger drag measured by raycasts. The second is a smooth return to
 * returnToPosition once the ray leaves the world. The third is a smooth move to a target given by
 * GoTo. canMove gates dragging, while outsiding and newPositing drive the two smooth moves, which
 * share one SmoothDamp velocity. GoToStartPos and GoTo turn dragging off.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour
{
    public float dragSpeed;
	[Tooltip("Layers for recognize the first touch")]
	public LayerMask dragLayers;
	[Tooltip("Layers when the camera can move (Touching)")]
	public LayerMask dragLayersWithoutAll;
	[Tooltip("Layers of planes in the end of the world (Bounds)")]
	public LayerMask outsideLayers;
	private bool canMove;
	public float timeForReturnToWorld = 0.2f;
	public Vector3 returnToPosition;
	private Vector3 outsidingTempVel;
	private bool outsiding;
	private Vector3 originPoint;

	private Vector3 newPos;
	private bool newPositing;

    // Start is called before the first frame update
    void Start()
    {
		// Keeps the return target at the camera's own height, so a return moves only in x and z.
		returnToPosition.y = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
		if (outsiding)
		{
			transform.position = Vector3.SmoothDamp(transform.position, returnToPosition, ref outsidingTempVel, timeForReturnToWorld);
			// Both smooth moves end within 0.2 units of their target, but only the GoTo move turns
			// dragging back on.
			if (Vector3.Distance(transform.position, returnToPosition) < 0.2f)
			{
				outsiding = false;
			}
		}

		if (newPositing)
		{
			transform.position = Vector3.SmoothDamp(transform.position, newPos, ref outsidingTempVel, timeForReturnToWorld);
			if (Vector3.Distance(transform.position, newPos) < 0.2f)
			{
				newPositing = false;
				canMove = true;
			}
		}

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
				//Press First
				if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 1000f, dragLayers))
				{
					// Only the plane named CameraDragPlane sets the drag origin. A first touch on
					// an outside layer turns dragging on without moving the origin.
					if (hit.transform.name.Equals("CameraDragPlane"))
					{
						originPoint = hit.point;
						canMove = true;
					}
				}
				else
				{
					if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), 1000f, outsideLayers))
					{
						canMove = true;
					}
				}
			}
        }

        if (Input.touchCount > 0 && !outsiding && canMove)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 1000f, dragLayersWithoutAll))
				{
					// Each Moved frame shifts the camera by the negated offset between the current
					// hit point and originPoint, scaled by dragSpeed, with height unchanged.
					var lastDrag = hit.point - originPoint;
					var toMove = new Vector3(-lastDrag.x * dragSpeed, 0, -lastDrag.z * dragSpeed);
					transform.position += toMove;
				}
				else
				{
					// A drag ray that misses the drag layers but hits the bounds starts the return
					// and stops dragging until a new touch begins.
					if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), 1000f, outsideLayers))
					{
						outsiding = true;
						canMove = false;
					}
				}
			}
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
				canMove = false;
			}
        }
    }

	public void GoToStartPos()
    {
		canMove = false;
		outsiding = true;
    }

	public void GoTo(Vector3 pos)
    {
		newPos = pos;
		newPositing = true;
		canMove = false;
    }
}
