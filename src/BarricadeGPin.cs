/*
 * A pin that pops in and out forever. It starts at zero scale and grows elastically to full size
 * in 0.8 s with a spring sound and a rotation shake. After two seconds it shrinks to zero in 0.5
 * s, and after two more seconds it opens again.
 */
using UnityEngine;
using System.Collections;

public class BarricadeGPin : BarricadeBase {
	[SerializeField] private AudioSource springAudioSource;
	
	public override void Awake() {
		forceAudioSource = true;
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
		
		transform.localScale = Vector3.zero;
		StartCoroutine(Open());
	}
	
	private IEnumerator Open() {
		springAudioSource.Play();
		
		iTween.ScaleTo(gameObject, iTween.Hash(
			"easetype", iTween.EaseType.easeOutElastic, 
			"time", 0.8f, 
			"islocal", true, 
			"scale", new Vector3(1, 1, 1)
		));
		iTween.ShakeRotation(gameObject, iTween.Hash(
			"easetype", iTween.EaseType.easeOutQuad, 
			"time", 0.8f, 
			"islocal", true, 
			"z", 30
		));
		
		yield return new WaitForSeconds(2);
		
		// Open and Close start each other, so a fresh coroutine runs each cycle.
		StartCoroutine(Close());
	}
	
	private IEnumerator Close() {
		iTween.ScaleTo(gameObject, iTween.Hash(
			"easetype", iTween.EaseType.easeInBack, 
			"time", 0.5f, 
			"islocal", true, 
			"scale", Vector3.zero
		));
		
		yield return new WaitForSeconds(2);
		
		StartCoroutine(Open());
	}
}
