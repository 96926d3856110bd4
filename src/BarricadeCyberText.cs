/*
 * A falling piece that gets a random depth when it spawns. Pieces in the background or foreground
 * can't be hit and are shrunk or enlarged. While its collider is on, a middle-depth piece
 * flickers. A ball hit makes it swell and fade out, and it is then destroyed.
 */
using UnityEngine;

public class BarricadeCyberText : BarricadeBase {
	private int depth;
	private GameObject barricadeGO;
	private SpriteRenderer barricadeSpriteRenderer;
	private float firstAlpha;
	private int count = 0;

	public override void Start() {
		base.Start();
		
		barricadeGO = randoms[0];
		barricadeSpriteRenderer = barricadeGO.GetComponent<SpriteRenderer>();
		
		float MIN_ALPHA = 0.9f;
		// Range gives 0..99, so 0..9 (10%) is depth -1, 91..99 (9%) is depth 1, and the rest is
		// depth 0.
		int randomPer = UnityEngine.Random.Range (0, 100);
		depth = randomPer < 10 ? -1 : randomPer > 90 ? 1 : 0;
		barricadeSpriteRenderer.sortingOrder = depth;
		
		Vector3 scale = transform.localScale;
		if (UnityEngine.Random.value < 0.5f) {
			scale.x *= -1;
		}
		// Depth 1 doubles the scale and gravity, and depth -1 halves the scale and scales gravity
		// by 0.2. Both turn the collider off and use alpha 0.4, and depth 0 keeps alpha 0.9.
		switch (depth) {
			case 1:
				barricadeGO.collider2D.enabled = false;
				territory = 0f;
				scale *= 2;
				MIN_ALPHA = 0.4f;
				rigidbody2D.gravityScale *= 2.0f;
				break;
			case -1:
				barricadeGO.collider2D.enabled = false;
				territory = 0f;
				scale *= 0.5f;
				MIN_ALPHA = 0.4f;
				rigidbody2D.gravityScale *= 0.2f;
				break;
		}
		firstAlpha = MIN_ALPHA;
		transform.localScale = scale;
		
		rigidbody2D.gravityScale *= UnityEngine.Random.Range(0.9f, 1.1f);
		Color color = ColorManager.instance.GetRandomColor();
		color.a = MIN_ALPHA;
		barricadeGO.GetComponent<SpriteRenderer>().color = color;
	}
	
	public override void Update() {
		base.Update();
		
		// Only pieces whose collider is still on flicker, which means depth 0 pieces that haven't
		// been hit. A hit turns the collider off, so the flicker stops before the fade begins.
		if (barricadeGO.collider2D.enabled == true) {
			Color color = barricadeSpriteRenderer.color;
			color.a = firstAlpha;
			// Every sixth frame shows firstAlpha, and the other frames show 0.15 less, e.g. 0.9
			// then 0.75.
			if ((++count) % 6 == 0) {
				barricadeSpriteRenderer.color = color;
			} else {
				color.a -= 0.15f;
				barricadeSpriteRenderer.color = color;
			}
		}
	}
	
	public override void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject == Ball.ball.gameObject) {
			barricadeGO.collider2D.enabled = false;
			
			float time = 0.15f;
			iTween.ScaleTo(gameObject, iTween.Hash(
				"easetype", iTween.EaseType.easeOutQuint, 
				"time", time, 
				"x", 1.8f*(transform.localScale.x < 0 ? -1 : 1), 
				"y", 1.8f
			));
			iTween.ValueTo (gameObject, iTween.Hash(
				"easeType", iTween.EaseType.easeOutQuad, 
				"time", time,
				"from", randoms[0].GetComponent<SpriteRenderer>().color, 
				"to", new Color(1, 1, 1, 0), 
				"onupdate", "OnFadeOutColor", 
				"onComplete", "OnFadeOut"
			));
		}
	}
	
	/// <summary>
	/// Called by name from the ValueTo above on each step of the fade.
	/// </summary>
	private void OnFadeOutColor(Color color) {
		barricadeSpriteRenderer.color = color;
	}
	protected void OnFadeOut() {
		StartCoroutine(DestroyAfterDelay(1f));
	}
}
