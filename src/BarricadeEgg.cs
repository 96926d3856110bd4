/*
 * Opens once when the ball first hits one of its children. The hit swings the two shells apart,
 * and two seconds later they swing back. It also frees every barricade in ballBarricades by moving
 * it to the egg's parent and making its body non-kinematic. Each freed barricade is then announced
 * through CallOnCreateBarricade.
 */
using UnityEngine;
using System.Collections;

public class BarricadeEgg : BarricadeBase {
	[SerializeField] private GameObject shellLeftGO;
	[SerializeField] private GameObject shellRightGO;
	/// <summary>
	/// The field is serialized, so setting it true in the inspector keeps the egg from ever
	/// opening.
	/// </summary>
	[SerializeField] private bool openFlag = false;
	
	public BarricadeBase[] ballBarricades;
	
	public override void Awake() {
		base.Awake();
	}
	
	public override void OnChildOnCollisionEnter2D(Collision2D collision) {
		base.OnChildOnCollisionEnter2D(collision);
		
		if (openFlag == false && collision.gameObject == Ball.ball.gameObject) {
			openFlag = true;
			
			StartCoroutine(OpenAndClose());
			
			foreach (BarricadeBase ballBarricade in ballBarricades) {
				ballBarricade.transform.parent = transform.parent;
				ballBarricade.rigidbody2D.isKinematic = false;
				CallOnCreateBarricade(ballBarricade);
			}
		}
	}
	
	private IEnumerator OpenAndClose() {
		iTween.RotateBy(shellLeftGO, iTween.Hash(
			"easetype", iTween.EaseType.easeOutQuad, 
			"islocal", true, 
			"time", 1f, 
			"z", -0.3f
		));
		
		iTween.RotateBy(shellRightGO, iTween.Hash(
			"easetype", iTween.EaseType.easeOutQuad, 
			"islocal", true, 
			"time", 1f, 
			"z", 0.3f
		));
		
		// The close rotations use the same amounts with the opposite sign, so the shells return to
		// their starting angle.
		yield return new WaitForSeconds(2);
		
		iTween.RotateBy(shellLeftGO, iTween.Hash(
			"easetype", iTween.EaseType.easeOutQuad, 
			"islocal", true, 
			"time", 1f, 
			"z", 0.3f
		));
		
		iTween.RotateBy(shellRightGO, iTween.Hash(
			"easetype", iTween.EaseType.easeOutQuad, 
			"islocal", true, 
			"time", 1f, 
			"z", -0.3f
		));
	}
}
