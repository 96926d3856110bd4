/*
 * Creator variant that turns glow off before the shared enable setup.
 */
using UnityEngine;

public class BarricadeBlackCreator : BarricadeCreator {

	public override void OnEnable() {
        glowFlag = false;
		base.OnEnable();
	}

}
