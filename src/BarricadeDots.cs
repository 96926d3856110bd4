/*
 * Fills a staggered grid with dots endlessly, one dot every 0.1 s. Odd rows shift half a cell to
 * the right, and colors alternate like a checkerboard. Each dot bounces in, and after a
 * four-second delay it shrinks away and this object destroys it through OnDestroyDot.
 */
using UnityEngine;
using System.Collections;

public class BarricadeDots : BarricadeBase {
	[SerializeField] private GameObject dotPrefab;
	[SerializeField] private AudioSource dotAudioSource;
	private static float WIDTH = 1.2f, HEIGHT = 0.8f;
	private static int W_NUM = 6, H_NUM = 6;
	private int x, y;
	
	public override void Awake() {
		forceAudioSource = true;
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
		
		StartCoroutine(CreateDot());
	}
	
	private IEnumerator CreateDot() {
		// Position.
		float gapX = 0;
		if (y % 2 != 0) {
			gapX = WIDTH/2;
		}
		// E.g. x = 2, y = 1 gives (2*1.2 + 0.6, -0.8) = (3.0, -0.8).
		Vector3 pos = new Vector3(x*WIDTH + gapX, -y*HEIGHT, 0f);
		
		// Create dot.
		GameObject dotGO = Instantiate(dotPrefab) as GameObject;
		dotGO.transform.parent = transform;
		dotGO.transform.localPosition = pos;
		dotGO.transform.localScale = new Vector3(0, 0, 1);
		
		// Change color.
		Transform colorTrans = dotGO.transform.Find("Color");
		if (colorTrans != null) {
			// Neighbouring cells get different colors because x+y changes parity each step.
			colorTrans.GetComponent<SpriteRenderer>().color = (x+y)%2 == 0 ? ColorManager.instance.color : ColorManager.instance.accentColor;
		}
		
		// Scale.
		dotAudioSource.Play();
		iTween.ScaleTo(dotGO, iTween.Hash(
			"easeType", iTween.EaseType.easeOutBounce, 
			"time", 0.4f, 
			"islocal", true, 
			"x", 1f, 
			"y", 1f
		));
		iTween.ScaleTo(dotGO, iTween.Hash(
			"easeType", iTween.EaseType.easeOutQuad, 
			"delay", 4f, 
			"time", 0.2f, 
			"islocal", true, 
			"x", 0f, 
			"y", 0f, 
			"oncompletetarget", gameObject, 
			"oncompleteparams", dotGO, 
			"oncomplete", "OnDestroyDot"
		));
		
		// Next.
		if (++x > W_NUM) {
			// The checks use >, so x runs 0..6 and y runs 0..6, giving a 7 by 7 grid before it
			// wraps to the top row.
			if (++y > H_NUM) {
				y = 0;
			}
			x = 0;
		}
		
		yield return new WaitForSeconds(0.1f);
		// Each run starts a new coroutine for the next dot, so the loop never ends on its own.
		StartCoroutine(CreateDot());
	}
	
	private void OnDestroyDot(GameObject dotGO) {
		Destroy(dotGO);
	}
}
