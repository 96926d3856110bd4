/*
 * Draws an endless staircase with two BarricadeRoundLine copies chosen by lineCount parity: even
 * steps use line01 lying flat, and odd steps use line02 turned 90 degrees. Each step grows the
 * line from 0 to 1, shifts and flips it so it starts from its far end, shrinks it to 0, hides it,
 * and then advances lineCount. Every tween callback reads lineCount, so only OnDrawLineComplete
 * may change it. A hit on any child destroys the barricade.
 */
using UnityEngine;

public class BarricadeStepLine : BarricadeBase
{
	[SerializeField] private GameObject roundLinePrefab;
	
	private GameObject line01GO;
	private GameObject line02GO;
	private BarricadeRoundLine line01;
	private BarricadeRoundLine line02;
	
	private int lineCount;
	
	public override void Awake()
	{
		base.Awake();
		line01GO = Instantiate(roundLinePrefab) as GameObject;
		line02GO = Instantiate(roundLinePrefab) as GameObject;

		line01GO.transform.parent = transform;
		line02GO.transform.parent = transform;
		
		line01 = line01GO.GetComponent<BarricadeRoundLine>();
		line02 = line02GO.GetComponent<BarricadeRoundLine>();
		
		// Only one line is visible at a time; line02 stays hidden until the first odd step.
		line02GO.SetActive(false);
		DrawLine();
	}
	
	private void DrawLine()
	{
		if(lineCount%2 == 0)
		{
			line01GO.SetActive(true);
			line01.barScaleX = 0;
			// Even step n starts at (n/2, n/2). For example, n = 2 starts at (1, 1).
			line01GO.transform.localPosition = new Vector3(lineCount/2.0f, lineCount/2.0f, 0);
			line01GO.transform.localEulerAngles = new Vector3(0,0,0);
			iTween.ValueTo(gameObject, iTween.Hash(	"easetype", iTween.EaseType.easeOutQuad,
													"time", 0.3f,
													"from", 0.0f,
													"to", 1.0f,
													"onupdate", "OnDrawLineUpdate",
													"oncomplete", "OnDrawLined"));
		}
		else
		{
			line02GO.SetActive(true);
			line02.barScaleX = 0;
			// Odd step n starts at (n/2 + 0.5, (n − 1)/2). For example, n = 1 starts at (1, 0),
			// which is the end of the first flat step.
			line02GO.transform.localPosition = new Vector3(lineCount/2.0f + 0.5f, (lineCount-1)/2.0f, 0);
			line02GO.transform.localEulerAngles = new Vector3(0,0,90);
			iTween.ValueTo(gameObject, iTween.Hash(	"easetype", iTween.EaseType.easeOutQuad,
													"time", 0.3f,
													"from", 0.0f,
													"to", 1.0f,
													"onupdate", "OnDrawLineUpdate",
													"oncomplete", "OnDrawLined"));
		}
	}
	
	private void OnDrawLined()
	{
		GameObject lineGO;
		if(lineCount%2 == 0)
		{
			lineGO = line01GO;
			Vector3 pos = lineGO.transform.localPosition;
			pos.x++;
			lineGO.transform.localPosition = pos;
		}
		else
		{
			lineGO = line02GO;
			Vector3 pos = lineGO.transform.localPosition;
			pos.y++;
			lineGO.transform.localPosition = pos;
		}
		
		// After the one-unit shift along the line, turning 180 degrees puts the line's origin at
		// its far end. Shrinking from 1 to 0 then pulls the line in toward the step's end.
		Vector3 rot = lineGO.transform.localEulerAngles;
		rot.z = rot.z + 180;
		lineGO.transform.localEulerAngles = rot;
		
		iTween.ValueTo(	gameObject, iTween.Hash("easetype", iTween.EaseType.easeInQuad,
							"time", 0.3f,
							"from", 1.0f,
							"to", 0.0f,
							"onupdate", "OnDrawLineUpdate",
							"oncomplete", "OnDrawLineComplete"));
	}
	
	private void OnDrawLineUpdate(float value)
	{
		if(lineCount%2 == 0)
		{
			line01.barScaleX = value;
		}
		else
		{
			line02.barScaleX = value;
		}
	}
	
	private void OnDrawLineComplete()
	{
		if(lineCount%2 == 0)
		{
			line01GO.SetActive(false);
		}
		else
		{
			line02GO.SetActive(false);
		}
		
		lineCount++;
		DrawLine();
	}
	
	public override void OnChildOnCollisionEnter2D (Collision2D collision)
	{
		base.OnChildOnCollisionEnter2D (collision);
		Destroy(gameObject);
	}
	
}
