/*
 * Four ground power kinds: earth, water, fire and wind.
 */
using UnityEngine;

public enum GROUND_POWER_TYPE
{
	EARTH,
	WATER,
	FIRE,
	WIND
}
