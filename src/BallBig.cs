/*
 * Pickup that enlarges the ball when the ball hits it. If Ball.Big() returns true, it holds the
 * ball still for half a second, restores the ball's velocity and destroys itself. If Big() returns
 * false, nothing happens and the pickup stays.
 */
using System.Collections;
using UnityEngine;

public class BallBig : BarricadeBlink {

    [SerializeField]
    private SpriteRenderer[] forceWhiteIfBlacks;
    [SerializeField]
    private SpriteRenderer[] forceGrayIfBGBlacks;

    private bool scaleFlag;

    /// <summary>
    /// After the base setup, listed sprites turn white when the main colour equals black, and gray
    /// when the camera background equals black.
    /// </summary>
    public override void Start() {
        base.Start();

        if (ColorManager.instance.color == Color.black) {
            foreach (SpriteRenderer r in forceWhiteIfBlacks) {
                r.color = Color.white;
            }
        }
        if (ColorManager.instance.bgColor == Color.black) {
            foreach (SpriteRenderer r in forceGrayIfBGBlacks) {
                r.color = Color.gray;
            }
        }
    }

    public override void OnCollisionEnter2D ( Collision2D collision ) {
        base.OnCollisionEnter2D( collision );
        // The base handler runs for every collision, but only the ball starts the enlarge
        // sequence.
        if ( collision.gameObject == Ball.ball.gameObject ) {
            StartCoroutine( Big() );
        }
    }

    private IEnumerator Big () {
        if ( Ball.ball.Big() ) {
            // The velocity is saved before it is zeroed. The body is also made kinematic for 0.5
            // s, so the ball resumes with its old speed and direction.
            Vector2 ballPower = Ball.ball.transform.rigidbody2D.velocity;

            Ball.ball.transform.rigidbody2D.velocity = Vector2.zero;
            Ball.ball.transform.rigidbody2D.isKinematic = true;

            yield return new WaitForSeconds( 0.5f );

            Ball.ball.transform.rigidbody2D.isKinematic = false;
            Ball.ball.transform.rigidbody2D.velocity = ballPower;

            Destroy( gameObject );
        }
    }

    protected override void OnFadeOut() {
        if ( scaleFlag ) {
            base.OnFadeOut();
        }
    }

}
