/*
 * Loops an animation of four triangles. They slide out to the corners at ±1.28, each turns half a
 * revolution clockwise, and then they slide in to ±0.64. After a two-second pause the coroutine
 * starts itself again.
 */
using UnityEngine;
using System.Collections;

public class BarricadeTriangleSquare : BarricadeBase
{
	
	[SerializeField] private GameObject triangleTL;
	[SerializeField] private GameObject triangleBL;
	[SerializeField] private GameObject triangleTR;
	[SerializeField] private GameObject triangleBR;
	private float sideDistance = 1.28f;
	
	public override void Start()
	{
		base.Start();
		StartCoroutine(Translate());
	}
	
	private IEnumerator Translate()
	{
		// The order TL, TR, BL, BR makes even indices the left column (x negated) and indices 2
		// and 3 the bottom row (y negated). For example, i = 2 (BL) targets (−1.28, −1.28).
		GameObject[] triangles = {triangleTL, triangleTR, triangleBL, triangleBR};
		float moveTime = 1.0f;

		for(int i = 0;i < 4;i++)
		{
			GameObject triangle = triangles[i];
			float targetX = sideDistance;
			float targetY = sideDistance;
			if(i%2 == 0)
			{
				targetX *= -1;
			}
			
			if(i >= 2)
			{
				targetY *= -1;
			}
			
			iTween.MoveTo(triangle, iTween.Hash("easeType", iTween.EaseType.easeInOutQuint,
												"time", moveTime,
												"islocal", true,
												"x", targetX,
												"y", targetY));
		}
		
		yield return new WaitForSeconds(moveTime);
		
		float rotTime = 0.3f;
		for(int i = 0;i < 4;i++)
		{	
			GameObject triangle = triangles[i];
			float rot = -0.5f;
			iTween.RotateBy(triangle, iTween.Hash("easeType", iTween.EaseType.easeOutBack,
												"time", rotTime,
												"islocal", true,
												"z", rot));
		}
		yield return new WaitForSeconds(rotTime);

		float backTime = 0.3f;
		for(int i = 0;i < 4;i++)
		{
			GameObject triangle = triangles[i];
			float targetX = sideDistance/2.0f;
			float targetY = sideDistance/2.0f;
			if(i%2 == 0)
			{
				targetX *= -1;
			}
			
			if(i >= 2)
			{
				targetY *= -1;
			}
			
			iTween.MoveTo(triangle, iTween.Hash("easeType", iTween.EaseType.easeInOutQuint,
												"time", backTime,
												"islocal", true,
												"x", targetX,
												"y", targetY));
		}

		// The two-second wait covers the 0.3 s move inward plus a 1.7 s rest before the next cycle
		// begins.
		yield return new WaitForSeconds(2.0f);
		StartCoroutine(Translate());
	}
}
