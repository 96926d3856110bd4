/*
 * Every bindSpan seconds, moves topGO and bottomGO to local y 0. When topGO arrives, OnBind
 * rotates the whole barricade by a small random amount after a 0.5-second delay. OnRotate then
 * returns bottomGO to its starting y and topGO to the negative of that value.
 */
using UnityEngine;

public class BarricadeBinder:BarricadeBase
{
    [SerializeField]
    GameObject topGO;

    [SerializeField]
    GameObject bottomGO;

    float binderPassedTime;

    float bindSpan=4f;

    float firstY;

    public override void Start()
    {
        base.Start();

        // A random phase, so binders created together do not close in step.
        binderPassedTime=UnityEngine.Random.Range(0,bindSpan);

        firstY=bottomGO.transform.localPosition.y;
    }

    public override void Update()
    {
        base.Update();

        binderPassedTime+=Time.deltaTime;

        if(binderPassedTime>=bindSpan)
        {
            // Subtracting instead of zeroing keeps the leftover time, so the period stays 4
            // seconds despite frame jitter.
            binderPassedTime-=bindSpan;

			// top と bottom を近づける
            iTween.MoveTo(topGO,iTween.Hash(
                "easeType",iTween.EaseType.easeOutQuad,
                "time",0.15f,
                "islocal",true,
                "y",0f,
                "oncompletetarget",gameObject,
                "oncomplete","OnBind"));

            iTween.MoveTo(bottomGO,iTween.Hash(
                "easeType",iTween.EaseType.easeOutQuad,
                "time",0.3f,
                "islocal",true,
                "y",0f));
        }
    }

    void OnBind()
    {
		// 曲げる
        iTween.RotateBy(gameObject,iTween.Hash(
            "easeType",iTween.EaseType.linear,
            "time",1f,
            "islocal",true,
            "delay",0.5f,
            "z",UnityEngine.Random.Range(-1f,1f),
            "oncomplete","OnRotate"));
    }

    void OnRotate()
    {
		// もどる
        iTween.MoveTo(topGO,iTween.Hash(
            "easeType",iTween.EaseType.linear,
            "time",1f,
            "islocal",true,
            "delay",0.5f,
            "y",-firstY));

        iTween.MoveTo(bottomGO,iTween.Hash(
            "easeType",iTween.EaseType.linear,
            "time",1f,
            "islocal",true,
            "delay",0.5f,
            "y",firstY));
    }
}
