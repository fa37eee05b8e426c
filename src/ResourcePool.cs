/*
 * Pools GameEntity instances by resource id so objects are reused. GetResource returns the first
 * entity in the id's list whose m_is_alive is false and activates it. Otherwise it instantiates a
 * new one from copyEntity or from the ResourceManager resource and adds it to the list. AddToPool
 * seeds a never-seen id with one inactive instance under the pool parent, and ClearInactive trims
 * the lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ResourcePool
{
	private static Transform m_resourceParent;
	private static Dictionary<string, List<GameEntity>> m_entities = new Dictionary<string, List<GameEntity>>();

	public static GameEntity GetResource(string id, GameEntity copyEntity = null)
	{
		// The id is registered even if instantiation below fails, so a later AddToPool for it does
		// nothing.
		if (!m_entities.TryGetValue(id, out List<GameEntity> entities))
		{
			entities = new List<GameEntity>();
			m_entities[id] = entities;
		}

		foreach(var entity in m_entities[id])
		{
			if (!entity.m_is_alive)
			{
				entity.SetActive();
				return entity;
			}
		}

		// Unity's Instantiate throws ArgumentException for a null resource, such as an unknown id;
		// that exception is caught and the method returns null.
		try
		{
            GameEntity result;
            if (copyEntity != null)
            {
                result = UnityEngine.Object.Instantiate(copyEntity) as GameEntity;
            }
            else
            {
                GameObject go = (GameObject)UnityEngine.Object.Instantiate(ResourceManager.GetResource(id));
                result = go.GetComponent<GameEntity>();
            }

			result.ResolveReferences();
			result.SetActive();
			entities.Add(result);
			return result;
		}
		catch (ArgumentException e)
		{
			if (GameManager.DEBUG_ENABLED)
				Debug.Log(e);
		}

		return null;
	}

	public static void ClearPool()
	{
		m_entities.Clear();
	}

	public static void AttachToPoolParent(GameEntity entity)
	{
		if (m_resourceParent == null)
			m_resourceParent = GameObject.Find("PooledObjects").transform;
		entity.transform.parent = m_resourceParent;
	}

	/// <summary>
	/// Requires AttachToPoolParent to have set m_resourceParent first. Entries after index 0 are
	/// destroyed whether alive or not, unless m_dontDelete is set: [A, B(kept), C] becomes [A, B].
	/// </summary>
	public static void ClearInactive()
	{
		Transform[] objects = m_resourceParent.GetComponentsInChildren<Transform>(true);
		foreach (KeyValuePair<string, List<GameEntity>> kv in m_entities)
		{
			if (kv.Value.Count > 1)
			{
				List<GameEntity> left = new List<GameEntity>();

				for (int i = 1; i < kv.Value.Count; ++i)
				{
					if (!kv.Value[i].m_dontDelete)
						GameObject.Destroy(kv.Value[i].gameObject);
					else
						left.Add(kv.Value[i]);
				}

				kv.Value.RemoveRange(1, kv.Value.Count - 1);
				kv.Value.AddRange(left);
			}
		}
        Resources.UnloadUnusedAssets();
    }

    public static void RemoveFromPool(GameEntity entity)
	{

	}

	public static void AddToPool(string name)
	{
		if (!m_entities.ContainsKey(name))
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(ResourceManager.GetResource(name));
			GameEntity ge = go.GetComponent<GameEntity>();
			ge.ResolveReferences();
			ge.SetInactive();
			AttachToPoolParent(ge);

			List<GameEntity> l = new List<GameEntity>();
			l.Add(ge);

			m_entities.Add(name, l);
		}
	}
}
