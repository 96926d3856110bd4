/*
 * On its first trigger contact, with any collider, it turns its own collider off. Then it frees
 * each child that has a BarricadeBase, giving it a falling body and a random push of up to 100 per
 * axis.
 */
using UnityEngine;

public class BarricadeFreezed : BarricadeBase {
	private void OnTriggerEnter2D(Collider2D collider) {
		collider2D.enabled = false;
		
		// The loop runs backwards because moving a child to another parent takes it out of this
		// transform's child list and shifts the indices after it.
		for (int i = transform.childCount-1; i >= 0 ; i--) {
			Transform child = transform.GetChild(i);
			BarricadeBase barricade = child.gameObject.GetComponent<BarricadeBase>();
			if (barricade != null) {
				child.parent = transform.parent;
				Rigidbody2D rigidbody = child.gameObject.AddComponent<Rigidbody2D>();
				rigidbody.gravityScale = 1.0f;
				rigidbody.isKinematic = false;
				float MAX_FORCE = 100.0f;
				rigidbody.AddForce( new Vector2(Random.Range(-MAX_FORCE, MAX_FORCE), Random.Range(-MAX_FORCE, MAX_FORCE)) );
				CallOnCreateBarricade(barricade);
			}
		}
	}
}
