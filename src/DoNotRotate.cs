/*
 * Each frame, turns the object so its local down follows 2D gravity.
 */
using UnityEngine;

public class DoNotRotate : MonoBehaviour
{
	private void LateUpdate()
	{
		transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(Physics2D.gravity.x, -Physics2D.gravity.y)/Mathf.PI * 180);
	}
}
