/*
 * Randomly toggles virus cells on a staggered grid. On about 30% of frames, Update picks a cell
 * and either removes the child already there or spawns a new cell that scales up. Each spawned
 * cell gets a GeneralEventNotifier: its collision event shrinks and destroys the cell, and its
 * destroy event unhooks both handlers.
 */
using UnityEngine;

public class BarricadeVirus : BarricadeBase
{
	
	[SerializeField] private GameObject virusPrefab;
	
	static private float WIDTH = 1.03f;
	static private float HEIGHT = 0.3f;
	static private int W_NUM = 8;
	static private int H_NUM = 12;

	public override void Update()
	{
		base.Update();
		
		if(Random.value < 0.3f)
		{
			// The index ranges are [−4, 4) across and [−6, 6) down, because the integer
			// Random.Range excludes its maximum.
			int xIndex = Random.Range((int)(-W_NUM/2.0f), (int)(W_NUM/2.0f));
			int yIndex = Random.Range((int)(-H_NUM/2.0f), (int)(H_NUM/2.0f));
			
			float xMargin = 0;
			// Odd rows shift by half a cell width. For example, yIndex = 1 puts x at xIndex·1.03 +
			// 0.515.
			if(yIndex%2 != 0)
			{
				xMargin = WIDTH/2;
			}
			Vector3 localPos = new Vector3(xIndex*WIDTH + xMargin, yIndex*HEIGHT, 0);
			foreach(Transform child in transform)
			{
				if(child.localPosition.Equals(localPos))
				{
					RemoveVirus(child.gameObject);
					return;
				}
			}
			
			GameObject virusGO = Instantiate(virusPrefab) as GameObject;
			virusGO.transform.parent = transform;
			virusGO.transform.localPosition = localPos;
			virusGO.transform.localScale = new Vector3(0,0,1);
			GeneralEventNotifier gen = virusGO.AddComponent<GeneralEventNotifier>();
			gen.EventCollisionEnter2D += OnVirusCollisionEnter;
			gen.EventDestroy += OnVirusDestroy;
			iTween.ScaleTo(virusGO, iTween.Hash("easeType", iTween.EaseType.easeOutQuad,
												"time", 0.2f,
												"islocal", true,
												"x", 1.0f,
												"y", 1.0f));
		}
	}
	
	private void RemoveVirus(GameObject virusGO)
	{
		// Stopping first cancels any scale-in still running, so it doesn't compete with the
		// scale-out.
		iTween.Stop(virusGO);
		iTween.ScaleTo(virusGO, iTween.Hash("easetype", iTween.EaseType.easeOutQuad,
											"time", 0.1f,
											"x", 0.0f,
											"y", 0.0f,
											"oncompleteparams", virusGO, 
											"oncompletetarget", gameObject, 
											"oncomplete", "OnScaleOutVirus"));
		
	}
	
	private void OnVirusCollisionEnter(object sender, EventValue<Collision2D> evt)
	{
		RemoveVirus(((GeneralEventNotifier)sender).gameObject);
	}
	
	private void OnScaleOutVirus(GameObject virusGO)
	{
		Destroy(virusGO);
	}
	
	private void OnVirusDestroy(object sender, System.EventArgs evt)
	{
		GeneralEventNotifier gen = (GeneralEventNotifier)sender;
		gen.EventCollisionEnter2D -= OnVirusCollisionEnter;
		gen.EventDestroy -= OnVirusDestroy;
	}
}
