/*
 * Movement target that holds a point, as x and y ranges, or a relative direction with an amount
 * range.
 */
using UnityEngine;

public struct MoveTarget {
	public MoveTargetType type;
	public RangeInt x;
	public RangeInt y;

	public RelativeDirection dir;
	public RangeInt amount;
};
