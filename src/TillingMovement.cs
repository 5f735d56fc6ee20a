using UnityEngine;

/// <summary>
/// Scrolls the main texture by `tilling` units per second on each axis.
/// </summary>
public class TillingMovement : MonoBehaviour
{
    public Vector2 tilling;
    Material mat;

    // Start is called before the first frame update
    void Start()
    {
        // `.material` gives this renderer its own material instance, so other objects sharing the
        // material are not affected.
        mat = GetComponent<Renderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        mat.mainTextureOffset += new Vector2(tilling.x * Time.deltaTime, tilling.y * Time.deltaTime);   
    }
}
