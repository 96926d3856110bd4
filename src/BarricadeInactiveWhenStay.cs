/*
 * Deactivates the barricade once the ball has stayed in contact for more than 120 stay callbacks.
 */
using UnityEngine;

public class BarricadeInactiveWhenStay : BarricadeBase
{
	private int stayCount;
	
	private void OnCollisionStay2D (Collision2D collision)
	{
		if(collision.gameObject == Ball.ball.gameObject)
		{
			if(++stayCount > 120)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
