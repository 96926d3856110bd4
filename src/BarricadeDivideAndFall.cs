/*
 * Sends each new piece flying. The piece gets a random z rotation within ±180 degrees and a
 * Rigidbody2D with gravity 1. It also gets a random force and torque scaled by the parent's x
 * scale.
 */
using UnityEngine;

public class BarricadeDivideAndFall : BarricadeDivide {
	protected override void OnCreateDivide(GameObject divideGO) {
		base.OnCreateDivide(divideGO);
		
		Vector3 euler = divideGO.transform.localEulerAngles;
		euler.z += Random.Range(-180f, 180f);
		divideGO.transform.localEulerAngles = euler;
		
		if (divideGO.rigidbody2D == null) {
			divideGO.AddComponent<Rigidbody2D>();
			divideGO.rigidbody2D.gravityScale = 1.0f;
		}
		// Mass also follows the parent's scale, e.g. mass 30 at scale 0.5 gives 15.
		divideGO.rigidbody2D.mass = mass*transform.localScale.x;
		divideGO.rigidbody2D.gravityScale = 1.0f;
		
		Vector2 v = new Vector2(Random.Range(-5000f, 5000f), Random.Range(-5000f, 5000f));
		// At scale 0.5 the force per axis falls within ±2500.
		v *= transform.localScale.x;
		divideGO.rigidbody2D.AddForce(v);
		divideGO.rigidbody2D.AddTorque(Random.Range(-1000f, 1000f) * transform.localScale.x);
	}
}
