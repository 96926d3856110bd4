/*
 * A turret that turns its up axis toward the ball every frame and fires a bullet once per second.
 * Elapsed time is added up and its remainder kept, so the rate holds steady across frames.
 */
using UnityEngine;

public class BarricadeGun : BarricadeBase {
	[SerializeField] private GameObject bulletPrefab;
	private float bulletPassedTime = 0f;
	
	public override void Update() {
		base.Update();
		
		Vector3 direction = (Ball.ball.transform.position - transform.position).normalized;
		transform.rotation = Quaternion.FromToRotation(Vector3.up, direction);
		
		if ((bulletPassedTime += Time.deltaTime) > 1.0f) {
			bulletPassedTime -= 1.0f;
			
			GameObject bulletGO = Instantiate(bulletPrefab) as GameObject;
			bulletGO.transform.parent = transform;
			// Placed as a child so the spawn point sits one local unit ahead of the muzzle, using
			// the gun's scale.
			bulletGO.transform.localPosition = new Vector3(0, 1, 0);
			bulletGO.transform.rotation = transform.rotation;
			bulletGO.rigidbody2D.AddRelativeForce(new Vector2(0f, 500f));
			// Moved out from under the gun after the push, so the bullet no longer turns with the
			// gun as it keeps aiming.
			bulletGO.transform.parent = transform.parent;
			CallOnCreateBarricade(bulletGO.GetComponent<BarricadeBase>());
		}
	}
}
