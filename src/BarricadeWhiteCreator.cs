/*
 * Creator variant that turns glow on before the shared enable setup.
 */
using UnityEngine;

public class BarricadeWhiteCreator : BarricadeCreator {

    public override void OnEnable() {
        glowFlag = true;
		base.OnEnable();
	}

}
