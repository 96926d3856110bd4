/*
 * A trigger zone that pushes the ball along the zone's right direction on every physics step the
 * ball stays inside. On entry it plays a sound, halves the ball's velocity and starts a looping
 * color pulse on each dash sprite, delayed 0.01 s more for each index. On exit it stops the sound
 * and the pulses and sets the sprites to the accent color.
 */
using UnityEngine;

public class BarricadeDash : BarricadeBase {
	[SerializeField] private AudioSource dashAudioSource;
	[SerializeField] private SpriteRenderer[] dashSpriteRenderers;
	
	[SerializeField] private float force = 25;
	
	private void OnTriggerStay2D(Collider2D collider) {
		if (collider.gameObject == Ball.ball.gameObject) {
			Ball.ball.gameObject.rigidbody2D.AddForce(transform.right * force);
		}
	}
	private void OnTriggerEnter2D(Collider2D collider) {
		if (collider.gameObject == Ball.ball.gameObject) {
			dashAudioSource.Play();
			Ball.ball.gameObject.rigidbody2D.velocity *= 0.5f;
			
			for (int i = 0; i < dashSpriteRenderers.Length; i++) {
				SpriteRenderer spriteRenderer = dashSpriteRenderers[i];
				iTween.ValueTo(spriteRenderer.gameObject, iTween.Hash(
					"easetype", iTween.EaseType.easeInOutQuad, 
					"looptype", iTween.LoopType.loop, 
					"time", 0.2f, 
					"delay", 0.01f*i, 
					"from", spriteRenderer.color, 
					"to", Color.white, 
					"onupdate", "ChangeColor"
				));
			}
		}
	}
	
	private void OnTriggerExit2D(Collider2D collider) {
		if (collider.gameObject == Ball.ball.gameObject) {
			dashAudioSource.Stop();
			
			for (int i = 0; i < dashSpriteRenderers.Length; i++) {
				iTween.Stop(dashSpriteRenderers[i].gameObject);
				// Stopping the tweens leaves a sprite at whatever color it had reached, so it is
				// set here directly.
				dashSpriteRenderers[i].color = ColorManager.instance.accentColor;
			}
		}
	}
}
