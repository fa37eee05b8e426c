// Builds the objects a scene or prefab holds, as the Unity editor would have laid them out: named
// GameObjects with the components the code asks for. Art is a blank placeholder.
using System;
using UnityEngine;

public static class Scene
{
	/// <summary>A scene object, or a prefab object when the parent is part of a prefab.</summary>
	public static GameObject Object(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = (parent != null && PlayerLoop.IsPrefab(parent.gameObject)) ? PlayerLoop.NewPrefab(name, parent) : new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Object(name, parent).AddComponent<T>();
	}

	/// <summary>A template registered under a Resources path.</summary>
	public static GameObject Prefab(string path, params Type[] components)
	{
		GameObject go = PlayerLoop.NewPrefab(path.Substring(path.LastIndexOf('/') + 1));
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		PlayerLoop.RegisterPrefab(path, go);
		return go;
	}

	/// <summary>A label with its text.</summary>
	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, Transform parent)
	{
		return Add<UISprite>(name, parent);
	}

	/// <summary>A button: an NGUI image button with its collider, that a click reaches.</summary>
	public static GameObject Button(string name, Transform parent)
	{
		GameObject go = Object(name, parent, typeof(UIImageButton), typeof(BoxCollider));
		Object("Background", go.transform, typeof(UISprite));
		return go;
	}
}
