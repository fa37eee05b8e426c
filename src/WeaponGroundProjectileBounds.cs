using UnityEngine;

public partial class WeaponGroundProjectile
{
	/// <summary>
	/// Whether the ray from point along (dirX, dirZ), on the x-z plane, meets the grid's edge between
	/// the bounds a and b; if so, hit is set to where it meets it.
	/// </summary>
	protected bool CheckIntersection(float dirX, float dirZ, Vector3 point, int a, int b, ref Vector3 hit)
	{
		Vector3 start = NavigationGrid.m_gridBounds[a];
		Vector3 edge = NavigationGrid.m_gridBounds[b] - start;

		float denominator = dirX * edge.z - dirZ * edge.x;
		if (Mathf.Abs(denominator) < 0.0001f)
		{
			return false;
		}

		float offsetX = start.x - point.x;
		float offsetZ = start.z - point.z;
		float t = (offsetX * edge.z - offsetZ * edge.x) / denominator;
		float s = (offsetX * dirZ - offsetZ * dirX) / denominator;
		if (t < 0f || s < 0f || s > 1f)
		{
			return false;
		}

		hit = start + edge * s;
		return true;
	}
}
