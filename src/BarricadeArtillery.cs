/*
 * Loops forever from Awake. The barricade rotates its container by a random angle, and on
 * completion OnRot starts Shoot. Shoot waits, plays the shot sound, squashes the container and
 * springs it back, then fires two shots in opposite directions and announces each through
 * CallOnCreateBarricade. It then waits 2 seconds and rotates again.
 */
using UnityEngine;
using System.Collections;

public class BarricadeArtillery:BarricadeBase
{
    [SerializeField]
    GameObject containerGO;
    [SerializeField]
    AudioClip shootClip;
    
    [SerializeField]
    GameObject shotPrefab;

    public override void Awake()
    {
        // Set before base.Awake so the base creates the AudioSource immediately. Shoot needs it
        // before any collision has happened.
        forceAudioSource=true;
        base.Awake();

        StartShoot();
    }

    void StartShoot()
    {
        float z=Random.Range(-180f,180f);
        // Rotation time grows with the angle; for example, z = 80 gives 0.5 seconds and z = -180
        // gives 1.125 seconds.
        float t=Mathf.Abs(z)/160;

        iTween.RotateAdd(containerGO,iTween.Hash(
            "time",t,
            "easetype",iTween.EaseType.easeOutElastic,
            "islocal",true,
            "z",z,
            "oncompletetarget",gameObject,
            "oncomplete","OnRot"));
    }

    void OnRot()
    {
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        yield return new WaitForSeconds(0.3f);

        audioSource.PlayOneShot(shootClip);

        containerGO.transform.localScale=new Vector3(0.3f,1.25f,1);
        iTween.ScaleTo(containerGO,iTween.Hash(
            "time",0.5f,
            "easetype",iTween.EaseType.easeOutElastic,
            "islocal",true,
            "x",1f,
            "y",1f));

        GameObject shotGO1=Instantiate(shotPrefab) as GameObject;
        shotGO1.transform.parent=transform;
        Vector3 pos=new Vector3(-1.4f,0f,0f);
        shotGO1.transform.localPosition=pos;
        // Turns the shot around this object's position by the container's world z angle, so the
        // shot lines up with the container's current rotation.
        shotGO1.transform.RotateAround(transform.position,Vector3.forward,containerGO.transform.eulerAngles.z);
        // Relative force follows the shot's own rotation: (-10,0)*100 gives 1000 outward on the
        // left, and the second shot mirrors it.
        shotGO1.rigidbody2D.AddRelativeForce(new Vector2(-10,0)*100);
        // Reparenting happens after placement, so the shot keeps its world position but no longer
        // moves with this barricade.
        shotGO1.transform.parent=transform.parent;
        CallOnCreateBarricade(shotGO1.GetComponent<BarricadeBase>());

        GameObject shotGO2=Instantiate(shotPrefab) as GameObject;
        shotGO2.transform.parent=transform;
        pos=new Vector3(1.4f,0f,0f);
        shotGO2.transform.localPosition=pos;
        shotGO2.transform.RotateAround(transform.position,Vector3.forward,containerGO.transform.eulerAngles.z);
        shotGO2.rigidbody2D.AddRelativeForce(new Vector2(10,0)*100);
        shotGO2.transform.parent=transform.parent;
        CallOnCreateBarricade(shotGO2.GetComponent<BarricadeBase>());

        yield return new WaitForSeconds(2f);

        StartShoot();
    }
}
