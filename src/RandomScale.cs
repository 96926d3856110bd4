/*
 * Picks a scale from minScale to maxScale in unit steps in Awake and applies it to x and y. The
 * defaults give 1.0 to 2.0.
 */
using UnityEngine;

public class RandomScale : MonoBehaviour {

    public float minScale = 1f;
    public float maxScale = 2f;
    public float unit = 0.1f;

    private void Awake() {
        float addScale = Random.Range( 0, (int)(Mathf.Round((maxScale - minScale) / unit) + 1) ) * unit;
        float scale = minScale + addScale;
        transform.localScale = new Vector3( scale, scale, 1 );

        // set territory
        BarricadeBase barricadeBase = GetComponent<BarricadeBase>();
        if (barricadeBase != null) {
            // Territory grows with the scale, so a scale of 1.5 turns territory 2 into 3 for the
            // overlap and cull checks.
            barricadeBase.territory *= scale;
        }
    }

}
