/*
 * On start, mirrors the object horizontally with a one-in-two chance.
 */
using UnityEngine;

public class RandomFlip : MonoBehaviour
{
	private void Start()
	{
		if(Random.value < 0.5f)
		{
			Vector3 scale = gameObject.transform.localScale;
			scale.x *= -1;
			gameObject.transform.localScale = scale;
		}
	}
}
