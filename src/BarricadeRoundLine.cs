/*
 * A bar with round caps whose length is driven by barScaleX, which BarricadeStepLine tweens.
 */
using UnityEngine;

public class BarricadeRoundLine : BarricadeBase
{
	
	[SerializeField] private GameObject roundLeftGO;
	[SerializeField] private GameObject roundRightGO;
	[SerializeField] private GameObject barGO;
	
	private float firstBarScaleY;
	
	private float _barScaleX = 1;
	
	public override void Awake()
	{
		base.Awake();
		
		firstBarScaleY = barGO.transform.localScale.y;
	}

	public float barScaleX
	{
		get
		{
			return _barScaleX;
		}
		set
		{
			Vector3 scale = barGO.transform.localScale;
			// Length runs along the bar's local y. For example, value 0.5 with firstBarScaleY 2
			// gives a y scale of 1 and moves the right cap to x = 0.5.
			scale.y = firstBarScaleY * value;
			barGO.transform.localScale = scale;
			
			Vector3 roundRightPos = roundRightGO.transform.localPosition;
			roundRightPos.x = value;
			roundRightGO.transform.localPosition = roundRightPos;
			
			_barScaleX = value;
		}
	}
}
