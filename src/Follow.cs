using UnityEngine;

/// <summary>
/// Also runs in edit mode. LateUpdate lets it move after the target has moved this frame.
/// </summary>
[ExecuteInEditMode]
public class Follow : MonoBehaviour {
	
	public Transform target;
	public Vector3 offset;
	
	// Update is called once per frame
	void LateUpdate () {
		if(target){
			transform.position = target.position + offset;
		}
	}
}
