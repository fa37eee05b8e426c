/*
 * Caches Resources.Load results by path, so a path that loaded without throwing is not loaded
 * again, and a missing asset is cached as null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ResourceManager
{
	private static Dictionary<string, UnityEngine.Object> resources = new Dictionary<string, UnityEngine.Object>();

	public static UnityEngine.Object GetResource(string resourceID)
	{
		if (!resources.TryGetValue(resourceID, out UnityEngine.Object _))
			LoadeResource(resourceID);
		// If loading threw, no entry exists and this indexer throws.
		return resources[resourceID];
	}

	public static void LoadeResource(string resourceID)
	{
		try
		{
			resources[resourceID] = Resources.Load(resourceID);
		}
		catch (Exception e)
		{
			if (GameManager.DEBUG_ENABLED)
				Debug.Log(e);
		}
	}
}
