/*
 * Every jumpTime seconds, hops the barricade one unit along its rotated local up and then glides
 * it back to firstLocalPos. It pushes the tracked ball up at the moment of the hop, and again on
 * any contact while liftFlag is set. liftFlag is set from Jump until the 0.2 s hop ends in OnLand.
 * The collision handlers track an object named Ball while it touches the barricade.
 */
using UnityEngine;

public class BarricadeJumpLift : BarricadeBase
{
	[SerializeField] private float jumpTime = 4;
	[SerializeField] private AudioClip jumpLiftClip;
	
	private float jumpLiftPassedTime;
	
	private GameObject ball;

	private bool liftFlag;
	
	public override void Awake()
	{
		forceAudioSource = true;
		base.Awake();
		gameObject.AddComponent<Rigidbody2D>();
		rigidbody2D.isKinematic = true;
		rigidbody2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		rigidbody2D.sleepMode = RigidbodySleepMode2D.NeverSleep;
		// A random starting phase offsets this lift's jumps from other lifts.
		jumpLiftPassedTime = Random.Range(0, jumpTime);
	}
	
	public override void Update()
	{
		base.Update();
		jumpLiftPassedTime += Time.deltaTime;
		if (jumpLiftPassedTime >= jumpTime)
		{
			// Subtracting instead of zeroing keeps the leftover time, so the period stays jumpTime
			// on average.
			jumpLiftPassedTime -= jumpTime;
			Jump();
		}
	}

	private void Jump()
	{
		liftFlag = true;
		
		if (ball)
			ball.rigidbody2D.AddForce(new Vector2(0,1000));
		
		audioSource.PlayOneShot(jumpLiftClip);
		// The target is firstLocalPos plus (-sin z, cos z), which is one unit along local up. For
		// example, z = 90 gives firstLocalPos + (-1, 0).
		iTween.MoveTo(gameObject, iTween.Hash("x", firstLocalPos.x - Mathf.Sin(transform.localRotation.eulerAngles.z * Mathf.Deg2Rad), 
				"y", firstLocalPos.y + Mathf.Cos(transform.localRotation.eulerAngles.z * Mathf.Deg2Rad),
				"time", 0.2f,
				"isLocal", true,
				"oncomplete", "OnLand"));
	}
	
	private void OnLand()
	{
		liftFlag = false;
		iTween.MoveTo(gameObject, iTween.Hash("x", firstLocalPos.x,
				"y", firstLocalPos.y,
				"time", 1.0f,
				"delay", 0.6f,
				"isLocal", true));
	}
	
	public override void OnCollisionEnter2D (Collision2D collision)
	{
		base.OnCollisionEnter2D (collision);
		if(collision.gameObject.name == "Ball")
			ball = collision.gameObject;
		
		if(liftFlag && ball)
		{
			ball.rigidbody2D.AddForce(new Vector2(0,1000));
		}
	}

	private void OnCollisionExit2D (Collision2D collision)
	{
		if(collision.gameObject == ball)
			ball = null;
	}
}
