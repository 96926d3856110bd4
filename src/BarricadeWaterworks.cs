/*
 * Sprays drops from the barricade. On about a quarter of frames, a drop spawns at the origin with
 * this object's rotation, is tinted with the current ColorManager colour, and is pushed with a
 * random sideways and upward relative force. After one second it shrinks over 0.5 s, and
 * DestroyDrop then removes it.
 */
using UnityEngine;

public class BarricadeWaterworks : BarricadeBase 
{
	
	[SerializeField] private GameObject dropPrefab;

	public override void Update()
	{
		base.Update();
		
		if(Random.Range(0,1.0f) < 0.25f)
		{
			GameObject drop = (GameObject)Instantiate(dropPrefab);
			drop.transform.parent = transform;
			drop.transform.localPosition = Vector3.zero;
			drop.transform.rotation = transform.rotation;
			drop.transform.Find("Color").GetComponent<SpriteRenderer>().color = ColorManager.instance.color;
			drop.rigidbody2D.AddRelativeForce(new Vector2(Random.Range(-100.0f,100.0f), Random.Range(300.0f, 400.0f)));
			iTween.ScaleTo(drop, iTween.Hash("easeType", iTween.EaseType.easeOutQuad,
											"time", 0.5f,
											"delay", 1.0f,
											"x", 0.0f,
											"y", 0.0f,
											"oncompletetarget", gameObject,
											"oncompleteparams", drop,
											"oncomplete", "DestroyDrop"));
		}
	}
	
	private void DestroyDrop(GameObject drop)
	{
		Destroy(drop);
	}
}
