/*
 * Spreads nine hairs evenly around the barricade at radius 0.3. CutOffHair lets one hair fall
 * under physics, moves it to this object's parent, and passes it to CallOnCreateBarricade.
 */
using UnityEngine;

public class BarricadeHairs : BarricadeBase
{
	public GameObject hairGO;
	
	public override void Awake()
	{
		base.Awake();
		
		int length = 9;
		for(int i = 0;i<length;i++)
		{
			GameObject hairInst = (GameObject)Instantiate(hairGO);
			hairInst.transform.parent = transform;
			Vector3 position = Vector3.zero;
			// The hairs sit 40 degrees apart. For example, i = 2 gives 80 degrees and a position
			// of (0.3·cos80°, 0.3·sin80°) ≈ (0.05, 0.30).
			float degree = 360.0f/length * i;
			hairInst.transform.eulerAngles = new Vector3(0, 0, degree+90);
			position.x = Mathf.Cos(Mathf.Deg2Rad * degree)*.3f;
			position.y = Mathf.Sin(Mathf.Deg2Rad * degree)*.3f;
			hairInst.transform.localPosition = position;
		}
	}
	
	public void CutOffHair(BarricadeHair hair)
	{
		hair.gameObject.rigidbody2D.isKinematic = false;
		hair.transform.parent = transform.parent;
		CallOnCreateBarricade(hair);
	}
}
