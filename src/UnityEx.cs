/*
 * Helpers on Unity's Transform: finding a child by name, directly or anywhere below, and the
 * children's GameObjects. ValidateYearsDelta tells whether a date lies at least the given number
 * of years in the past (age gating).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class UnityEx
{
	public static Transform FindChild(this Transform parent, string name, bool recursive = true)
	{
		if (parent == null)
		{
			return null;
		}
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
		}
		if (recursive)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform found = FindChild(parent.GetChild(i), name, true);
				if (found != null)
				{
					return found;
				}
			}
		}
		return null;
	}

	public static GameObject FindGameObject(Transform parent, string name, bool recursive)
	{
		Transform found = FindChild(parent, name, recursive);
		return (found != null) ? found.gameObject : null;
	}

	public static List<GameObject> FindChilds(this Transform parent)
	{
		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < parent.childCount; i++)
		{
			children.Add(parent.GetChild(i).gameObject);
		}
		return children;
	}

	public static bool ValidateYearsDelta(string date, int years)
	{
		DateTime birth;
		if (!DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out birth))
		{
			return false;
		}
		return birth.AddYears(years) <= DateTime.Now;
	}
}
