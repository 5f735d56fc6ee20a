using UnityEngine;

/// <summary>
/// Spins the object by `rotation` degrees per second around `axis`.
/// </summary>
public class RotateLocal : MonoBehaviour
{

    public float rotation;
    public Vector3 axis;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(axis, rotation * Time.deltaTime);        
    }
}
