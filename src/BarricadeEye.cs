/*
 * An eye whose pupil follows the ball, and which squints and sheds a drop when it is hit. When the
 * ball hits it, the ball gets a push along its own velocity and the eye squashes in y and springs
 * back. The drop is spawned below the eye and announced, and a cry plays.
 */
using UnityEngine;

public class BarricadeEye : BarricadeBase {
	[SerializeField] private GameObject centerGO;
	[SerializeField] private GameObject eyeDropPrefab;
	[SerializeField] private AudioClip cryClip;
	
	public override void Awake() {
		forceAudioSource = true;
		base.Awake();
	}
	
	public override void Update() {
		base.Update();
		
		Vector3 direction = (Ball.ball.transform.position - transform.position).normalized;
		// Points the pupil's up axis at the ball.
		centerGO.transform.rotation = Quaternion.FromToRotation(Vector3.up, direction);
		// Target on an ellipse around the eye: ball above gives angle 0 and target (0, 0.28), and
		// ball to the right gives angle 270 and target (0.7, -0.08).
		Vector3 normal = new Vector3(-Mathf.Sin(Mathf.Deg2Rad*centerGO.transform.eulerAngles.z) * 0.7f, 
									  Mathf.Cos(Mathf.Deg2Rad*centerGO.transform.eulerAngles.z) * 0.36f - 0.08f, 0f);
		Vector3 pos = centerGO.transform.localPosition;
		// Each frame the pupil covers 5% of the remaining distance, so it eases toward the target.
		pos.x += 0.05f * (normal.x - centerGO.transform.localPosition.x);
		pos.y += 0.05f * (normal.y - centerGO.transform.localPosition.y);
		centerGO.transform.localPosition = pos;
	}
	
	public override void OnCollisionEnter2D(Collision2D collision) {
		base.OnCollisionEnter2D(collision);
		
		if (collision.gameObject == Ball.ball.gameObject) {
			Vector2 force = collision.gameObject.rigidbody2D.velocity;
			// A force of 50 times the ball's current velocity is added on top of the bounce.
			force *= 50f;
			collision.gameObject.rigidbody2D.AddForce(force);
			
			iTween.Stop(gameObject);
			iTween.ScaleTo(gameObject, iTween.Hash(
				"time", 0.05f, 
				"easetype", iTween.EaseType.easeOutQuad, 
				"islocal", true, 
				"y", 0.2f
			));
			iTween.ScaleTo(gameObject, iTween.Hash(
				"time", 0.1f, 
				"delay", 0.05f, 
				"easetype", iTween.EaseType.easeOutQuad, 
				"islocal", true, 
				"y", 1f
			));
			
			GameObject eyeDropGO = Instantiate(eyeDropPrefab) as GameObject;
			eyeDropGO.transform.parent = transform.parent;
			eyeDropGO.transform.localRotation = transform.localRotation;
			eyeDropGO.transform.localPosition = transform.localPosition;
			// The drop appears one unit along the eye's down direction, whatever way the eye is
			// rotated.
			eyeDropGO.transform.localPosition += -transform.up*1f;
			CallOnCreateBarricade(eyeDropGO.GetComponent<BarricadeBase>());
			
			audioSource.PlayOneShot(cryClip);
		}
	}
}
