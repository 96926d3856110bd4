/*
 * Breaks into four smaller copies of dividePrefab when the ball hits it, and each copy can split
 * again in turn. Once a piece is smaller than divideThreshold it is destroyed instead. With
 * dividePer 0.5 and threshold 0.2, a piece at scale 1 gives pieces at 0.5, then 0.25, then 0.125.
 * The 0.125 pieces are then destroyed when hit.
 */
using UnityEngine;
using System.Collections;

public class BarricadeDivide : BarricadeDebris {
	[SerializeField] protected GameObject dividePrefab;
	[SerializeField] private float dividePer = 0.5f;
	[SerializeField] private float divideThreshold = 0.2f;
	[SerializeField] private float posRandRadius = 2f;
	
	public override void Awake() {
		// iTween components are removed before the base Awake runs.
		foreach (iTween tween in GetComponents<iTween>()) {
			Destroy(tween);
		}
		
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
		
		// audioSource is read again here, after base.Start.
		audioSource = GetComponent<AudioSource>();
	}
	
	public override void OnCollisionEnter2D(Collision2D collision) {
		base.OnCollisionEnter2D(collision);
		
		if (collision.gameObject == Ball.ball.gameObject) {
			DivideSelf();
		}
	}
	
	private void DivideSelf() {
		if (gameObject.transform.localScale.x >= divideThreshold) {
			
			// Clean up.
			foreach (iTween tween in dividePrefab.GetComponents<iTween>()) {
				Destroy(tween);
				tween.enabled = false;
			}
			
			// Splitting waits for the end of the frame, inside DivideAfterFrame.
			StartCoroutine(DivideAfterFrame());
		} else {
			StartCoroutine(DestroyAfterDelay(.3f));
		}
	}
	
	IEnumerator DivideAfterFrame() {
		yield return new WaitForEndOfFrame();
		
		for (int i = 0; i < 4; i++) {
			Vector3 gap = new Vector3(Random.Range(-posRandRadius, posRandRadius), Random.Range(-posRandRadius, posRandRadius), 0f);
			
			GameObject divideGO = (GameObject)Instantiate(dividePrefab);
			divideGO.transform.parent = transform.parent;
			divideGO.transform.localScale = transform.localScale * dividePer;
			// The random offset is scaled by the new piece's scale, so smaller pieces land closer
			// together.
			divideGO.transform.localPosition = transform.localPosition + gap*divideGO.transform.localScale.x;
			divideGO.transform.localEulerAngles = transform.localEulerAngles;
			
			// A hook for subclasses to adjust each piece before it is handed to
			// CallOnCreateBarricade.
			OnCreateDivide(divideGO);
			CallOnCreateBarricade(divideGO.GetComponent<BarricadeBase>());
		}
		StartCoroutine(DestroyAfterDelay(0.3f));
	}
	
	protected virtual void OnCreateDivide(GameObject divideGO) {
	}
}
