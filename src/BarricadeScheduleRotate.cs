using UnityEngine;

public class BarricadeScheduleRotate : BarricadeBase
{
	public float rotateAngle = 120;
	public float rotateTime = 1;
	public float rotateWaite = 1;
	
	public override void Awake()
	{
		base.Awake();
		
		Rotate();
	}
	
	protected virtual void Rotate()
	{
		// RotateBy takes fractions of a turn: -rotateAngle/360 turns rotateAngle degrees clockwise. Chaining
		// oncomplete repeats the turn forever, pausing rotateWaite seconds before each one.
		iTween.RotateBy( gameObject, iTween.Hash( "easetype", iTween.EaseType.easeOutBack,
												"z", -(rotateAngle/360.0f), 
												"time", rotateTime, 
												"delay", rotateWaite, 
												"oncomplete", "Rotate"));
	}
}
