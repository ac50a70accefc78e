/*
 * Holds a serializable pair of float bounds, a minimum and a maximum.
 */
using System;
using UnityEngine;

[Serializable]
public struct RangedFloat
{
	public float minValue;
	public float maxValue;
}
