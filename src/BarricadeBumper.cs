/*
 * Pushes the colliding body along its own velocity and snaps to 80% scale before springing back.
 * If blinkSprite is set, it flashes from white to transparent grey over 0.2 seconds.
 */
using UnityEngine;
using System.Linq;

public class BarricadeBumper:BarricadeBase
{
    [SerializeField]
    float power=300;

    [SerializeField]
    SpriteRenderer blinkSprite;

    Vector3 orgScale;

    public override void Start()
    {
        base.Start();

        orgScale=transform.localScale;
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);

        // Reads the other object's Rigidbody2D directly, so colliders without one are not handled
        // here.
        Vector2 vel=collision.gameObject.rigidbody2D.velocity;
        // Force is the incoming velocity times power; for example, (2,0) with power 300 gives
        // (600,0).
        vel*=power;
        collision.gameObject.rigidbody2D.AddForce(vel);

        transform.localScale=orgScale*0.8f;

        iTween.ScaleTo(gameObject,iTween.Hash(
            "scale",orgScale,
            "time",0.3f,
            "easeType",iTween.EaseType.easeOutElastic));

        if(blinkSprite)
        {
            iTween.ValueTo(gameObject,iTween.Hash(
                "type",iTween.EaseType.easeOutQuad,
                "time",0.2f,
                "from",Color.white,
                "to",new Color(0.5f,0.5f,0.5f,0f),
                "onupdate","OnUpdateBlink"));
        }
    }

    void OnUpdateBlink(Color color)
    {
        blinkSprite.color=color;
    }
}
