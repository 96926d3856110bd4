/*
 * Pulses the object's scale forever. After a random delay it grows to scaleUp times its starting x
 * scale and plays the audio source. It then springs back elastically, and that tween's completion
 * calls StartElastic to schedule the next pulse.
 */
using UnityEngine;

public class ElasticScale : MonoBehaviour
{
	[SerializeField] private AudioSource audioSource;
	
	[SerializeField] private float scaleUp = 1.1f;
	[SerializeField] private float scaleUpTime = 0.1f;
	[SerializeField] private float scaleDownTime = 0.6f;
	[SerializeField] private float delayMin = 0.1f;
	[SerializeField] private float delayMax = 0.3f; 
	
	private float originalScale = 1;
	
	private void Start()
	{
		// Only the x scale is sampled, and it is used for both axes.
		originalScale = transform.localScale.x;
		StartElastic();
	}
	
	private void StartElastic()
	{
		float delay = Random.Range(delayMin, delayMax);
		iTween.ScaleTo(gameObject, iTween.Hash("easetype", iTween.EaseType.easeInOutQuad,
												"time", scaleUpTime,
												"delay", delay,
												"islocal", true,
												"x", originalScale*scaleUp,
												"y", originalScale*scaleUp,
												"onstart", "OnStartElastic"));
		
		// Delaying by delay + scaleUpTime starts this tween as the grow tween ends. For example,
		// delay 0.2 with scaleUpTime 0.1 starts it at 0.3 s.
		iTween.ScaleTo(gameObject, iTween.Hash("easetype", iTween.EaseType.easeOutElastic,
												"time", scaleDownTime,
												"delay", delay + scaleUpTime,
												"islocal", true,
		                                        "x", originalScale,
		                                        "y", originalScale,
												"oncomplete", "StartElastic"));
	}
	
	private void OnStartElastic()
	{
		if(audioSource != null)
		audioSource.Play();
	}
}
