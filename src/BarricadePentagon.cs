/*
 * Spins the object by a random angle every physics step. Half the time it turns clockwise;
 * otherwise it turns counterclockwise with its y scale mirrored.
 */
using UnityEngine;

public class BarricadePentagon : BarricadeBase
{
	[SerializeField] private float rotSpeedMin = 0.5f;
	[SerializeField] private float rotSpeedMax = 3;
	private float rotateSpeed;
	
	public override void Awake()
	{
		base.Awake();
		rotateSpeed = Random.Range(rotSpeedMin, rotSpeedMax);
		if(Random.value < 0.5f)
		{
			rotateSpeed *= -1;
		}
		else
		{
			transform.localScale = new Vector3(1,-1,1);
		}
	}

	public override void FixedUpdate ()
	{
		transform.Rotate(0,0,rotateSpeed);
	}
}
