/*
 * Lays sixteen pins along x and moves them on a travelling sine wave. Each pin's y is sin(phase +
 * currentRot)·swingDepth, where currentRot grows by 4 degrees per frame. Every LateUpdate
 * recolours each odd-indexed pin with the accent colour.
 */
using UnityEngine;

public class BarricadeWave : BarricadeBase
{
	[SerializeField] private GameObject pin;
	
	private float currentRot;

	private float rotSpeed = 4;
	private float swingDepth = 0.35f;
	private float pinMargin = 0.35f;
	private float waveRot = 540;
	
	private GameObject[] pins = new GameObject[16];
	
	public override void Awake()
	{
		base.Awake();
		int length = pins.Length;
		
		for(int i = 0;i < length;i++)
		{
			GameObject pinGO = Instantiate(pin) as GameObject;
			pinGO.GetComponent<BarricadeBase>().ShowGlow(glowFlag);
			// The pins span 540 degrees of phase, 33.75 degrees apart. The x offsets centre the
			// row, for example i = 0 at −7·0.35 = −2.45 and i = 15 at 8·0.35 = 2.8.
			float yPos = Mathf.Sin(MathUtil.degree2rad(waveRot/length*i)) * swingDepth;
			pinGO.transform.parent = transform;
			pinGO.transform.localPosition = new Vector3((i - (length/2.0f -1))*pinMargin, yPos, 0);
			pins[i] = pinGO;
		}
	}
	
	public override void LateUpdate ()
	{
		base.LateUpdate();
		for(int i = 0;i < pins.Length;i++)
		{
			if(i%2 == 1)
				pins[i].transform.Find("Color").GetComponent<SpriteRenderer>().color = ColorManager.instance.accentColor;
		}
	}
	
	public override void Update ()
	{
		base.Update();
		
		int length = pins.Length;
		currentRot += rotSpeed;
		for(int i = 0;i < length;i++)
		{
			GameObject pinGO = pins[i];
			float yPos = Mathf.Sin(MathUtil.degree2rad(waveRot/length*i + currentRot)) * swingDepth;
			pinGO.transform.localPosition = new Vector3((i - (length/2.0f -1))*pinMargin, yPos, 0);
			pins[i] = pinGO;
		}
		
	}
}
