using UnityEngine;

/// <summary>
/// Turns to 180 degrees on negative Horizontal input and to 0 on positive input. At zero it keeps
/// the last facing. Forward gets the input magnitude.
/// </summary>
public class CharacterMotion : MonoBehaviour {
	
	// Animator のローカル変数
	private Animator animator;
	
	// Use this for initialization
	void Start () {
		// Animator を取得する
		animator = this.GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		// キーボードの左右矢印キー
		// デフォルトでは「0」を左右に、「-1」が左、「1」が右が入力されます
		float h = Input.GetAxis("Horizontal");
		// Transform を取得する
		Vector3 angles = transform.localEulerAngles;
		// h が「-1」の場合
		if(h < 0.0f){
			// y の回転を「180」度にして、左を向くようにします
			angles.y = 180.0f;
		}
		// h が「1」の場合
		else if(h > 0.0f){
			// y の回転を「0」度にして、右を向くようにします
			angles.y = 0.0f;
		}
		// Transform の回転を変更する
		transform.localRotation = Quaternion.Euler (angles);
		// h の値に応じて、前後 (歩く、止まる) のモーションをします
		animator.SetFloat ("Forward", Mathf.Abs(h));
	}
}
