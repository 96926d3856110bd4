/*
 * On its first hit, plays the base hit sound and disables its collider so later hits are ignored.
 * It then scales to 1.5 and fades to transparent over 0.15 seconds, and OnFadeOut destroys it,
 * which subclasses may override.
 */
using UnityEngine;

public class BarricadeBlink:BarricadeBase
{
    public override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);

        gameObject.collider2D.enabled=false;

        float time=0.15f;

        iTween.ScaleTo(gameObject,iTween.Hash(
            "easetype",iTween.EaseType.easeOutQuint,
            "x",1.5f,
            "y",1.5f,
            "time",time));

        iTween.FadeTo(gameObject,iTween.Hash(
            "easetype",iTween.EaseType.easeOutQuint,
            "alpha",0f,
            "time",time,
            "onComplete","OnFadeOut",
            "onCompleteTarget",gameObject));
    }

    protected virtual void OnFadeOut()
    {
        Destroy(gameObject);
    }
}
