/*
 * Drives the bar back and forth like a crank. rot grows by rotSpeed degrees each physics step, the
 * bar sits at cos(rot)·distance, and the line's x scale follows sin(rot)·lineWidth.
 */
using UnityEngine;

public class BarricadeSlideBar : BarricadeBase
{
	public GameObject bar;
	public GameObject line;
	private float lineWidth;
	
	[System.NonSerialized]
	public float rotSpeed = 2;
	
	private float rot;
	private float distance = 2;

	public override void Start()
	{
		base.Start();
		lineWidth = line.transform.localScale.x;
	}
	
	public override void FixedUpdate()
	{
		rot += rotSpeed;
		Vector3 pos = bar.transform.localPosition;
		float radian = Mathf.Deg2Rad * rot;
		float cosRadian = Mathf.Cos(radian);
		float sinRadian = Mathf.Sin(radian);
		pos.x = cosRadian * distance;
		bar.transform.localPosition = pos;
		
		Vector3 lineScale = line.transform.localScale;
		Vector3 linePos = line.transform.localPosition;
		
		lineScale.x = sinRadian * lineWidth;
		line.transform.localScale = lineScale;
		
		// The quadrant branches derive the line's x offset from sin. For example, rot = 30 has cos
		// > 0 and sin = 0.5, giving x = (1 − 0.5)·1.5 = 0.75.
		if(cosRadian >= 0 && sinRadian >= 0)
		{
			linePos.x = 1 - sinRadian;
		}
		else if(cosRadian <= 0 && sinRadian >= 0)
		{
			linePos.x = sinRadian - 1;
		}
		else if(cosRadian <= 0 && sinRadian <= 0)
		{
			linePos.x = -1 - sinRadian;
		}
		else
		{
			linePos.x = sinRadian + 1;
		}
		linePos.x *= 1.5f;
		line.transform.localPosition = linePos;
	}
}
