/*
 * A barricade type that adds no behaviour of its own to BarricadeBase.
 */
using UnityEngine;

public class BarricadePin : BarricadeBase
{
	
}
