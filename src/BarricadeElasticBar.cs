/*
 * A bar that stretches between two edge objects. The left edge slides across to the right edge's
 * side and back, then the right edge does the same, and this repeats forever. After every tween
 * step, UpdateBar re-centres the bar between the edges and scales it to their distance.
 */
using UnityEngine;

public class BarricadeElasticBar : BarricadeBase {
	[SerializeField] private GameObject leftEdgeGO;
	[SerializeField] private GameObject rightEdgeGO;
	[SerializeField] GameObject barGO;
	private float edgeX;
	private float firstWidth;
	private float firstBarScale;
	[SerializeField] private float transTime = 0.4f;
	
	public override void Start() {
		base.Start();
		
		// Only the left edge's offset is read. The right edge is then moved between -edgeX and
		// +edgeX, so a symmetric placement is expected.
		edgeX = Mathf.Abs(leftEdgeGO.transform.localPosition.x);
		// firstWidth must not be zero, because UpdateBar divides by it.
		firstWidth = rightEdgeGO.transform.localPosition.x - leftEdgeGO.transform.localPosition.x;
		firstBarScale = barGO.transform.localScale.x;
		
		MoveLeft();
	}
	
	private void MoveLeft() {
		iTween.MoveTo(leftEdgeGO, iTween.Hash(
			"easeType", iTween.EaseType.easeInOutQuart, 
			"islocal", true, 
			"time", transTime, 
			"x", edgeX, 
			"onupdatetarget", gameObject, 
			"onupdate", "UpdateBar"
		));
		iTween.MoveTo(leftEdgeGO, iTween.Hash(
			"easeType", iTween.EaseType.easeInOutQuart, 
			"islocal", true, 
			"time", transTime, 
			"delay", 0.5f, 
			"x", -edgeX, 
			"onupdatetarget", gameObject, 
			"onupdate", "UpdateBar", 
			"oncompletetarget", gameObject, 
			"oncomplete", "MoveRight"
		));
	}
	
	private void MoveRight() {
		iTween.MoveTo(rightEdgeGO, iTween.Hash(
			"easeType", iTween.EaseType.easeInOutQuart, 
			"islocal", true, 
			"time", transTime, 
			"x", -edgeX, 
			"onupdatetarget", gameObject, 
			"onupdate", "UpdateBar"
		));
		iTween.MoveTo(rightEdgeGO, iTween.Hash(
			"easeType", iTween.EaseType.easeInOutQuart, 
			"islocal", true, 
			"time", transTime, 
			"delay", 0.5f, 
			"x", edgeX, 
			"onupdatetarget", gameObject, 
			"onupdate", "UpdateBar", 
			"oncompletetarget", gameObject, 
			"oncomplete", "MoveLeft"
		));
	}
	
	private void UpdateBar() {
		Vector3 pos = barGO.transform.localPosition;
		pos.x = (rightEdgeGO.transform.localPosition.x + leftEdgeGO.transform.localPosition.x) / 2f;
		barGO.transform.localPosition = pos;
		
		float width = rightEdgeGO.transform.localPosition.x - leftEdgeGO.transform.localPosition.x;
		Vector3 scale = barGO.transform.localScale;
		// With edges at -2 and 2 (firstWidth 4), left at 0 gives width 2, so the bar moves to x =
		// 1 at half its first scale, and left at 2 collapses it to 0.
		scale.x = firstBarScale * width/firstWidth;
		barGO.transform.localScale = scale;
	}
}
