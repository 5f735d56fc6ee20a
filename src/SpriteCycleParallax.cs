/*
 * Drives a SpriteCycle from a target, which falls back to the main camera when unset. Each frame
 * the strip scrolls by the target's x times factor.x. This object's local y becomes the target's y
 * times factor.y.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour
{
    public Transform target;
    public Vector2 factor;

    SpriteCycle spriteCicle;

    void Awake()
    {
        spriteCicle = GetComponent<SpriteCycle>();
    }

    void Start()
    {
       if (target == null && Camera.main != null) target = Camera.main.transform;
    }

    void Update()
    {
        if (target && spriteCicle)
        {
            spriteCicle.position = target.position.x * factor.x;

            var position = transform.localPosition;
            position.y = target.position.y * factor.y;
            transform.localPosition = position;
        }
    }
}
