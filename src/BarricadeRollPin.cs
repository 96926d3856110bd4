/*
 * Lets the barricade spin freely about centerGO. A kinematic body on the center anchors the hinge,
 * and zero gravity with angular drag makes hits spin it and slowly stop.
 */
using UnityEngine;

public class BarricadeRollPin : BarricadeBase
{
	[SerializeField] private GameObject centerGO;
	
	private HingeJoint2D hingeJoint2D;

	public override void Awake()
	{
		base.Awake();
		gameObject.AddComponent<Rigidbody2D>();
		rigidbody2D.angularDrag = 1;
		rigidbody2D.gravityScale = 0;
		
		Rigidbody2D centerBody = centerGO.AddComponent<Rigidbody2D>();
		centerBody.isKinematic = true;
		
		hingeJoint2D = gameObject.AddComponent<HingeJoint2D>();
		hingeJoint2D.connectedBody = centerGO.rigidbody2D;
	}
}
