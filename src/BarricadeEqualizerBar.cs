/*
 * A bar that stays flat and now and then jumps to a random height. Each frame has a 6% chance to
 * cancel its running tweens and scale y over 0.2 s to a height between 20 and 320. ResetBarScale
 * then brings y back to 0 over 0.65 s. The chance is per frame, so faster frame rates make jumps
 * more frequent.
 */
using UnityEngine;

public class BarricadeEqualizerBar : BarricadeBase {
	private static readonly float MIN_BAR_SCALE = 0;
	
	public override void Start() {
		base.Start();
		
		Vector3 scale = transform.localScale;
		scale.y = MIN_BAR_SCALE;
		transform.localScale = scale;
	}
	
	public override void Update() {
		base.Update();
		
		if (UnityEngine.Random.value < 0.06f) {
			// Stopping the tweens also drops a pending reset, so the new height starts from
			// wherever the bar is.
			iTween.Stop(gameObject);
			iTween.ScaleTo(gameObject, iTween.Hash(
				"time", 0.2f, 
				"easetype", iTween.EaseType.easeOutQuad, 
				"islocal", true, 
				"y", UnityEngine.Random.Range(MIN_BAR_SCALE + 20f, 320f), 
				"oncompleteparams", gameObject, 
				"oncomplete", "ResetBarScale"
			));
		}
	}
	
	public void ResetBarScale(GameObject bar) {
		iTween.ScaleTo(bar, iTween.Hash(
			"time", 0.65f, 
			"easetype", iTween.EaseType.easeOutQuad, 
			"islocal", true, 
			"y", MIN_BAR_SCALE
		));
	}
}
