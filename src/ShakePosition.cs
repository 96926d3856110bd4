/*
 * On Awake, starts a looping iTween shake of shakeX and shakeY, each loop lasting time seconds.
 */
using UnityEngine;

public class ShakePosition : MonoBehaviour {

    [SerializeField]
    private float time = 1;
    [SerializeField]
    private float shakeX = 0.07f;
    [SerializeField]
    private float shakeY = 0.07f;

    private void Awake () {
        iTween.ShakePosition(gameObject, iTween.Hash("time", time, "x", shakeX, "y", shakeY, "looptype", iTween.LoopType.loop));
    }

}
