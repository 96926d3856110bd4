/*
 * Starts two endless ping-pong slides in Start: the colors and accents objects each move in local
 * space between their placed x and its mirror, e.g. 3 to -3 and back, taking two seconds per leg.
 */
using UnityEngine;

public class BarricadeCrossOver : BarricadeBase {
	[SerializeField] private GameObject colorsGO;
	[SerializeField] private GameObject accentsGO;
	
	public override void Start() {
		base.Start();
		
		iTween.MoveTo(colorsGO, iTween.Hash(
			"easetype", iTween.EaseType.easeInOutQuart, 
			"time", 2.0f, 
			"islocal", true, 
			"looptype", iTween.LoopType.pingPong, 
			"x", -colorsGO.transform.localPosition.x
		));
		
		iTween.MoveTo(accentsGO, iTween.Hash(
			"easetype", iTween.EaseType.easeInOutQuart, 
			"time", 2.0f, 
			"islocal", true, 
			"looptype", iTween.LoopType.pingPong, 
			"x", -accentsGO.transform.localPosition.x
		));
	}
}
