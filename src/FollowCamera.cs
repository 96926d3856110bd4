/*
 * Camera that eases toward a followed object each frame and fades a black overlay in or out.
 * Exactly one may exist: a second Awake throws, and reading instance before the first Awake
 * throws.
 */
using System;
using UnityEngine;

public class FollowCamera : MonoBehaviour {

    private static FollowCamera _instance;

    [SerializeField]
    private GameObject followItemGO;
    [SerializeField]
    private GameObject blackGO;

    private float firstZ;
    private Vector3 prevPos;
    private Vector3 deltaMove;

    public static FollowCamera instance {
        get {
            if ( _instance == null ) {
                throw new Exception( "インスタンスがまだ生成されていません。" );
            }
            return _instance;
        }
    }

    public void Awake () {
        if ( _instance != null ) {
            throw new Exception( "インスタンスがすでに存在しています。" );
        }
        _instance = this;
        // Z is captured once and reapplied every frame, so following changes only x and y.
        firstZ = transform.position.z;
        prevPos = transform.position;
        // The overlay starts fully transparent and hidden.
        blackGO.renderer.material.color = new Color(0, 0, 0, 0);
        blackGO.renderer.enabled = false;
    }

    public void Update () {
        Vector3 targetPos = followItemGO.transform.position;
        Vector3 currentPos = transform.position;
        // The camera moves 10% of the remaining gap each frame, so a 10-unit gap becomes 9, then
        // 8.1.
        currentPos += Vector3.Scale(targetPos - currentPos, new Vector3(0.1f, 0.1f, 0.1f));
        currentPos.z = firstZ;
        transform.position = currentPos;

        // deltaMove is previous minus current position, i.e. the opposite of this frame's camera
        // motion.
        deltaMove = prevPos - transform.position;
        prevPos = transform.position;
    }

    public Vector3 GetDeltaMove() {
        return deltaMove;
    }

    public void FadeOut() {
        blackGO.renderer.enabled = true;
        iTween.ColorTo(blackGO, iTween.Hash("time", 1f, "easeType", iTween.EaseType.linear, "color", new Color(0, 0, 0, 1)));
    }

    public void FadeIn() {
        blackGO.renderer.enabled = true;
        // Fades to transparent over 1 s, after which OnFadeInComplete hides the overlay renderer
        // again.
        iTween.ColorTo(blackGO, iTween.Hash("time", 1f, "easeType", iTween.EaseType.linear, "color", new Color(0, 0, 0, 0), "oncompletetarget", gameObject, "oncomplete", "OnFadeInComplete"));
    }

    private void OnFadeInComplete() {
        blackGO.renderer.enabled = false;
    }

}
