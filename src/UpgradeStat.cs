/*
 * Four upgrade stats: health pickup, shield pickup, luck and scavenge.
 */
using UnityEngine;

public enum UpgradeStat
{
	HEALTH_PICKUP,
	SHIELD_PICKUP,
	LUCK,
	SCAVENGE
}
