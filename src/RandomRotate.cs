/*
 * Adds a random z rotation from minRot to maxRot in unit steps. The defaults give 3601 possible
 * angles, from -180 to 180.
 */
using UnityEngine;

public class RandomRotate : MonoBehaviour {

    public float minRot = -180f;
    public float maxRot = 180f;
    public float unit = 0.1f;

    private void Start() {
        float addRot = Random.Range( 0, (int)(Mathf.Round((maxRot - minRot) / unit) + 1) ) * unit;
        transform.localEulerAngles = transform.localEulerAngles + new Vector3( 0, 0, minRot + addRot );
    }

}
