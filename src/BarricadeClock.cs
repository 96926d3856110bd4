/*
 * Shows the current local time with four digit objects, replacing a digit's object with a fresh
 * copy of a prefab from nums whenever the hour or minute changes. Start applies the glow flag to
 * the colon and the placed digits, then draws the clock once. Update checks the time again about
 * every 1.5 seconds. Each swap destroys the old digit and stores its replacement, so the four
 * digit fields hold the objects currently shown.
 */
using UnityEngine;
using System;

public class BarricadeClock : BarricadeBase {
	/// <summary>
	/// Digit prefabs indexed by the digit they show, so entries 0 through 9 are needed.
	/// </summary>
	[SerializeField] private GameObject[] nums;
	[SerializeField] private GameObject container;
	[SerializeField] private GameObject hour10GO;
	[SerializeField] private GameObject hour01GO;
	[SerializeField] private GameObject minute10GO;
	[SerializeField] private GameObject minute01GO;
	[SerializeField] private GameObject colonGO;
	private float deltaTime = 0f;
	/// <summary>
	/// -1 never equals a real hour or minute, so the first UpdateClock call rebuilds all four
	/// digits.
	/// </summary>
	private int hour = -1;
	private int minute = -1;
	
	public override void Awake() {
		forceAudioSource = true;
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
		
		colonGO.GetComponent<BarricadeBase>().ShowGlow(glowFlag);
		hour10GO.GetComponent<BarricadeBase>().ShowGlow(glowFlag);
		hour01GO.GetComponent<BarricadeBase>().ShowGlow(glowFlag);
		minute10GO.GetComponent<BarricadeBase>().ShowGlow(glowFlag);
		minute01GO.GetComponent<BarricadeBase>().ShowGlow(glowFlag);
		
		UpdateClock();
	}
	
	public override void Update() {
		base.Update();
		
		deltaTime += Time.deltaTime;
		
		float TIME = 1.5f;
		if (deltaTime > TIME) {
			// Subtracting instead of resetting to zero keeps the overshoot, so checks don't drift
			// later frame by frame.
			deltaTime -= TIME;
			UpdateClock();
		}
	}
	
	private void UpdateClock() {
		DateTime date = DateTime.Now;
		int num10;
		int num01;
		if (hour != date.Hour) {
			hour = date.Hour;
			// Splits the number into two digits through its text, e.g. hour 7 gives "7" so num10 =
			// 0, num01 = 7, and hour 14 gives "14" so num10 = 1, num01 = 4.
			if (hour < 10) {
				num10 = 0;
				num01 = int.Parse(hour.ToString().Substring(0, 1));
			} else {
				num10 = int.Parse(hour.ToString().Substring(0, 1));
				num01 = int.Parse(hour.ToString().Substring(1, 1));
			}
			// The new digit takes the old one's parent and local position, rotation and scale
			// before the old one is destroyed.
			GameObject newHour10GO = Instantiate(nums[num10]) as GameObject;
			newHour10GO.GetComponent<BarricadeBase>().ShowGlow(glowFlag);
			newHour10GO.transform.parent = hour10GO.transform.parent;
			newHour10GO.transform.localPosition = hour10GO.transform.localPosition;
			newHour10GO.transform.localRotation = hour10GO.transform.localRotation;
			newHour10GO.transform.localScale = hour10GO.transform.localScale;
			Destroy(hour10GO);
			hour10GO = newHour10GO;
			
			GameObject newHour01GO = Instantiate(nums[num01]) as GameObject;
			newHour01GO.GetComponent<BarricadeBase>().ShowGlow(glowFlag);
			newHour01GO.transform.parent = hour01GO.transform.parent;
			newHour01GO.transform.localPosition = hour01GO.transform.localPosition;
			newHour01GO.transform.localRotation = hour01GO.transform.localRotation;
			newHour01GO.transform.localScale = hour01GO.transform.localScale;
			Destroy(hour01GO);
			hour01GO = newHour01GO;
		}
		// Minutes follow the same steps, e.g. minute 5 shows 0 and 5, and minute 42 shows 4 and 2.
		if (minute != date.Minute) {
			minute = date.Minute;
			if (minute < 10) {
				num10 = 0;
				num01 = int.Parse(minute.ToString().Substring(0, 1));
			} else {
				num10 = int.Parse(minute.ToString().Substring(0, 1));
				num01 = int.Parse(minute.ToString().Substring(1, 1));
			}
			GameObject newMinute10GO = Instantiate(nums[num10]) as GameObject;
			newMinute10GO.GetComponent<BarricadeBase>().ShowGlow(glowFlag);
			newMinute10GO.transform.parent = minute10GO.transform.parent;
			newMinute10GO.transform.localPosition = minute10GO.transform.localPosition;
			newMinute10GO.transform.localRotation = minute10GO.transform.localRotation;
			newMinute10GO.transform.localScale = minute10GO.transform.localScale;
			Destroy(minute10GO);
			minute10GO = newMinute10GO;
			
			GameObject newMinute01GO = Instantiate(nums[num01]) as GameObject;
			newMinute01GO.GetComponent<BarricadeBase>().ShowGlow(glowFlag);
			newMinute01GO.transform.parent = minute01GO.transform.parent;
			newMinute01GO.transform.localPosition = minute01GO.transform.localPosition;
			newMinute01GO.transform.localRotation = minute01GO.transform.localRotation;
			newMinute01GO.transform.localScale = minute01GO.transform.localScale;
			Destroy(minute01GO);
			minute01GO = newMinute01GO;
		}
	}
}
