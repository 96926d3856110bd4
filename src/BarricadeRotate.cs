/*
 * Turns the object about z by rotSpeed degrees every physics step. When randFlag is set, Awake
 * replaces the inspector speed with a random magnitude between minRotSpeed and maxRotSpeed and a
 * coin-flip sign.
 */
using UnityEngine;

public class BarricadeRotate : BarricadeBase
{
	[SerializeField] private bool randFlag;
	[SerializeField] private float minRotSpeed;
	[SerializeField] private float rotSpeed= -0.2f;
	[SerializeField] private float maxRotSpeed = 5;

	public override void Awake()
	{
		base.Awake();
		
		if(randFlag)
		{
			rotSpeed = Random.Range(minRotSpeed, maxRotSpeed);
			if(Random.Range(0,2) == 0)
			{
				rotSpeed *= -1;
			}
		}
	}
	
	public override void FixedUpdate ()
	{
		base.FixedUpdate();
		Vector3 rot = transform.eulerAngles;
		rot.z += rotSpeed;
		transform.eulerAngles = rot;
	}
}
