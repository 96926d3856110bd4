/*
 * Gives a barricade a Rigidbody2D when it has none. The body starts asleep with no gravity, using
 * this mass and drags of 0.5. Any collision then sets it never to sleep. A Rigidbody2D that
 * already exists keeps its own settings.
 */
using UnityEngine;

public class BarricadeDebris : BarricadeBase {
	[SerializeField] protected float mass = 30.0f;
	
	public override void Awake() {
		base.Awake();
		
		if (gameObject.rigidbody2D == null) {
			gameObject.AddComponent<Rigidbody2D>();
			gameObject.rigidbody2D.mass = mass;
			gameObject.rigidbody2D.drag = 0.5f;
			gameObject.rigidbody2D.angularDrag = 0.5f;
			gameObject.rigidbody2D.gravityScale = 0f;
			gameObject.rigidbody2D.sleepMode = RigidbodySleepMode2D.StartAsleep;
		}
	}
	
	public override void OnCollisionEnter2D(Collision2D collision) {
		base.OnCollisionEnter2D(collision);
		
		gameObject.rigidbody2D.sleepMode = RigidbodySleepMode2D.NeverSleep;
	}
}
