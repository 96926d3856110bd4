using UnityEngine;

/// <summary>
/// Receives a colour tween's "ChangeColor" update (as BarricadeDash's arrows do) and sets it on the
/// sprite on this object.
/// </summary>
public class SpriteColorChanger : MonoBehaviour {
	private void ChangeColor(Color color) {
		GetComponent<SpriteRenderer>().color = color;
	}
}
