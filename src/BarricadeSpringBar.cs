/*
 * Bounces a colliding body with a force scaled from its own velocity, stronger near the bar's
 * center. It also pulses the Spring flag on both animators for one frame.
 */
using UnityEngine;
using System.Collections;

public class BarricadeSpringBar : BarricadeBase
{
	private float halfWidth;
	[SerializeField] private Animator colorAnimator;
	[SerializeField] private Animator accentAnimator;
	
	private float boundPower	= 800.0f;
	
	public override void Awake()
	{
		base.Awake();
		
		// Assumes the collider is a BoxCollider2D; the cast throws otherwise.
		halfWidth = ((BoxCollider2D)collider2D).size.x/2.0f;
	}
	
	public override void OnCollisionEnter2D (Collision2D collision)
	{
		base.OnCollisionEnter2D (collision);
		
		Vector3 contactPoint = new Vector3(collision.contacts[0].point.x, collision.contacts[0].point.y, 0);
		
		Vector3 localPoint = transform.InverseTransformPoint(contactPoint);
		colorAnimator.SetBool("Spring", true);
		accentAnimator.SetBool("Spring", true);
		
		Vector2 force = collision.gameObject.rigidbody2D.velocity;
		// springRatio runs from 1 at the center to 0.5 at either end. For example, halfWidth 2 and
		// a hit at x = 1 give (2 − 1)/2·0.5 + 0.5 = 0.75.
		float springRatio = (halfWidth - Mathf.Abs(localPoint.x))/halfWidth*0.5f + 0.5f;
		force *= springRatio * boundPower;
		force = Vector3.RotateTowards(force, transform.localEulerAngles, 1,0);
		collision.gameObject.rigidbody2D.AddForce(force);
		
		StartCoroutine(SetSpringFalseAfterOneFrame());
	}
	
	private IEnumerator SetSpringFalseAfterOneFrame()
	{
		yield return new WaitForEndOfFrame();
		colorAnimator.SetBool("Spring", false);
		accentAnimator.SetBool("Spring", false);
	}
}
