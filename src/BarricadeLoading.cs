/*
 * Grows and shrinks every circle forever, starting them one after another so the pulses ripple. A
 * circle's collider is off while the circle is nearly invisible.
 */
using UnityEngine;
using System.Collections;

public class BarricadeLoading : BarricadeBase
{
	[SerializeField] private GameObject[] circles;
	
	public override void Awake()
	{
		base.Awake();
		
		foreach(GameObject circle in circles)
		{
			circle.transform.localScale = new Vector3(0,0,1);
		}
		
		StartCoroutine(StartLoading());
	}
	
	public override void Update()
	{
		base.Update();
		
		foreach(GameObject circle in circles)
		{
			// Below the 0.01 threshold a circle is almost zero size, so its collider is disabled
			// and the ball passes through.
			circle.collider2D.enabled = circle.transform.localScale.x > 0.01f;
		}
	}
	
	private IEnumerator StartLoading()
	{
		for(int i = 0;i < circles.Length;i++)
		{
			GameObject circle = circles[i];
			iTween.ScaleTo(circle, iTween.Hash(   "easetype", iTween.EaseType.easeInOutQuad,
												"looptype", iTween.LoopType.pingPong,
												"time", 1.0f,
												"x", 1.0f,
												"y", 1.0f));
			// With 4 circles the starts fall at 0, 0.25, 0.5 and 0.75 s.
			yield return new WaitForSeconds(1.0f/circles.Length);
			
		}
	}
}
