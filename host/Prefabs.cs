// The templates that Resources.Load returns for the prefab paths the code and the data files name, with
// the project's components the code expects on them. Art is a blank placeholder.
using System;
using UnityEngine;

public static partial class Prefabs
{
	public static void Register()
	{
		// 开场: the opening of a new profile, skipped by its button
		GameObject kaichang = Scene.Prefab("Tutorials/KaiChang");
		KaiChang intro = kaichang.AddComponent<KaiChang>();
		intro.m_Overlay = Scene.Add<TweenAlpha>("Overlay", kaichang.transform);
		intro.m_Overlay.enabled = false;
		intro.m_AnchorLeft = Scene.Add<UIAnchor>("AnchorLeft", kaichang.transform);
		MenuScene.MessageButton("BtnSkip", intro.m_AnchorLeft.transform, kaichang, "BtnSkipOnclick");
		RegisterBattle();

		// The sounds that audio.xml names: blank clips
		foreach (System.Xml.Linq.XElement wavs in XMLHelper.LoadResource("GroupA/Audio/audio").Descendants("wavs"))
		{
			foreach (string path in wavs.Value.Split(','))
			{
				PlayerLoop.RegisterAsset(path, new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) });
			}
		}
	}

	/// <summary>The battle's templates (BattlePrefabs.cs).</summary>
	static partial void RegisterBattle();
}
