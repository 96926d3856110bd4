/*
 * Swings each top and bottom line pair back and forth across local y = 0 forever. Each pair starts
 * 0.1 seconds after the previous pair.
 */
using UnityEngine;
using System.Collections;

public class BarricadeLoom : BarricadeBase
{
	[SerializeField] private GameObject[] topLines;
	[SerializeField] private GameObject[] bottomLines;
	
	public override void Awake()
	{
		base.Awake();
		StartCoroutine(StartLoom());
	}
	
	private IEnumerator StartLoom()
	{
		// bottomLines is indexed with topLines' length, so it needs at least as many entries.
		for(int i = 0;i < topLines.Length;i++)
		{
			GameObject topLine = topLines[i];
			// The target is the mirror of the starting y, so a line at y = 0.4 swings between 0.4
			// and -0.4.
			iTween.MoveTo(topLine, iTween.Hash(   "easetype", iTween.EaseType.easeInOutQuad,
												"looptype", iTween.LoopType.pingPong,
												"time", 1.0f,
												"islocal", true,
												"y", -topLine.transform.localPosition.y));
			
			GameObject bottomLine = bottomLines[i];
			iTween.MoveTo(bottomLine, iTween.Hash(   "easetype", iTween.EaseType.easeInOutQuad,
												"looptype", iTween.LoopType.pingPong,
												"time", 1.0f,
												"islocal", true,
												"y", -bottomLine.transform.localPosition.y));
			yield return new WaitForSeconds(0.1f);
		}
	}
}
