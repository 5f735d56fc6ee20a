using UnityEngine;

namespace UnityChan
{
	// スプリングボーンに反映される、衝突判定用コンポーネント。
	// SpringManager.のcolliders配列で指定することによりスプリングボーンに反映されます。
	public class SpringCollider : MonoBehaviour 
	{
		// public members
		public float radius = 0.5f;	// 衝突判定球の半径の初期値。

		/// <summary>
		/// Editor only: draws the collision sphere with this radius while the object is selected.
		/// </summary>
		void OnDrawGizmosSelected() 
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(transform.position, radius);
		}
	} // class SpringCollider

} //namespace
