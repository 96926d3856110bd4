/*
 * Colour-change pickup. When the ball enters its trigger, it holds the ball on a spring joint and
 * flickers its renderers through random world colours. It then commits the last colours to
 * ColorManager and flings the ball away. Awake builds the kinematic body and joint that the
 * trigger coroutine connects and later releases. The collider stays off until the sequence ends,
 * so the sequence cannot restart midway.
 */
using System.Collections;
using UnityEngine;

public class ColorChange : BarricadeBase {

    private SpringJoint2D joint;

    [SerializeField]
    private AudioClip changeClip;

	public override void Awake () {
		base.Awake();

        // rigid body
        Rigidbody2D rigidbody2DComponent = gameObject.AddComponent<Rigidbody2D>();
        // The body is kinematic, so the joint moves only the ball toward this pickup.
        rigidbody2DComponent.isKinematic = true;

        // joint
        joint = gameObject.AddComponent<SpringJoint2D>();
        // Distance 0 pulls the ball right onto the anchor, and the high damping ratio keeps the
        // pull from oscillating.
        joint.distance = 0f;
        joint.frequency = 5f;
        joint.dampingRatio = 10f;

        // audio
        if (changeClip != null) {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            audioSource.clip = changeClip;
        }
	}

	/// <summary>
	/// Unity runs this as a coroutine because it returns IEnumerator. A trigger by anything other
	/// than the ball ends it at once.
	/// </summary>
	private IEnumerator OnTriggerEnter2D ( Collider2D other ) {
        float blinkSpan = 0.5f;
        int blinkTime = 10;

		if ( other.gameObject == Ball.ball.gameObject ) {
            // set velocity
            Ball.ball.rigidbody2D.velocity = Vector2.zero;
            Ball.ball.rigidbody2D.angularVelocity = 0;
            Ball.ball.rigidbody2D.gravityScale = 0f;

            joint.connectedBody = other.rigidbody2D;

            collider2D.enabled = false;

            yield return new WaitForSeconds( blinkSpan );
            // audioSource is only made when changeClip is set, so a pickup without a clip stays
            // silent.
            if ( changeClip != null ) audioSource.Play();

            // Ten flickers, each followed by a 0.05 s wait, take another 0.5 s.
            for ( int i = 0; i < blinkTime; ++i ) {
                foreach ( SpriteRenderer colorRenderer in colorRenderers ) {
                    colorRenderer.color = ColorManager.instance.GetRandomColor();
                }
                foreach ( SpriteRenderer accentRenderer in accentRenderers ) {
                    accentRenderer.color = ColorManager.instance.GetRandomAccentColor();
                }
                yield return new WaitForSeconds( blinkSpan / blinkTime );
            }

            yield return new WaitForSeconds( 0.2f );

            // The colours left on the first renderers after the last flicker become the world
            // colours, with change events raised. Both arrays need at least one entry.
            ColorManager.instance.SetColor(colorRenderers[0].color);
            ColorManager.instance.SetAccentColor(accentRenderers[0].color);
            ColorManager.instance.SetBGColor( ColorManager.instance.GetRandomBGColor(), 2f );
            joint.connectedBody = null;
            Ball.ball.rigidbody2D.gravityScale = 1f;
            // Random direction scaled to length 30 and applied as a single impulse.
            Vector2 force = new Vector2( UnityEngine.Random.Range( -1f, 1f ), UnityEngine.Random.Range( -1f, 1f ) ).normalized * 30f;
            Ball.ball.rigidbody2D.AddForce( force, ForceMode2D.Impulse );

            yield return new WaitForSeconds( 0.7f );

            // The collider comes back only 0.7 s after the ball is released.
            collider2D.enabled = true;

		}
	}

}
