/*
 * Squashes the y scale to 0.6 when the tween starts, then eases it to 1 with an elastic overshoot
 * over one second, looping back each time.
 */
using UnityEngine;

public class BarricadeMouth : BarricadeBase
{
	public override void Awake()
	{
		base.Awake();
		iTween.ScaleTo(gameObject, iTween.Hash( "time", 1.0f,
		                                        "easetype", iTween.EaseType.easeOutElastic,
		                                        "y", 1.0f,
		                                        "islocal", true,
		                                        "onstart", "OnStartScale",
		                                        "looptype", iTween.LoopType.loop));
	}

	private void OnStartScale()
	{
		Vector3 localScale = gameObject.transform.localScale;
		localScale.y = 0.6f;
		gameObject.transform.localScale = localScale;
		
	}
}
