/*
 * A hair whose audio source is turned off until the ball first hits one of its children. That hit
 * turns the sound on and asks the parent's BarricadeHairs to cut this hair off. isHit keeps this
 * from happening more than once.
 */
using UnityEngine;

public class BarricadeHair : BarricadeBase {
	private bool isHit;
	
	public override void Awake() {
		forceAudioSource = true;
		
		base.Awake();
		
		audioSource.enabled = false;
	}
	
	public override void OnChildOnCollisionEnter2D(Collision2D collision) {
		base.OnChildOnCollisionEnter2D(collision);
		
		if (isHit == true) {
			return;
		}
		
		if (collision.gameObject == Ball.ball.gameObject) {
			isHit = true;
			
			audioSource.enabled = true;
			transform.parent.GetComponent<BarricadeHairs>().CutOffHair(this);
		}
	}
}
