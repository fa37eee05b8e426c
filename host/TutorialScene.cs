// The tutorial's parts of the "Menu" scene: the stepped hints (TutorialScreen_*) that ScreenGame and ScreenShiqi show
// by tutorial state, and the event-driven tutorial messages (TutorialMessage, its TutorialFrame, triggers and
// animations) with the widgets of ScreenGame they move. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using Assets.Scripts.AddScripts;
using UnityEngine;

public static partial class MenuScene
{
	static partial void BuildTutorial()
	{
		// Hints of the battle: state 1 (4.5 s in, until the first tap) and state 4 (3.5 s in, until the lightning button)
		ScreenGame game = Root.Find("ScreenGame").GetComponent<ScreenGame>();
		Transform t = game.transform;
		TutorialScreen_1 tapHint = Hint<TutorialScreen_1>(t, 1, game.m_TutorialList, "点击敌人，向它射出弓箭。");
		tapHint.m_JianTou = Scene.Sprite("JianTou", tapHint.transform).gameObject;
		TutorialScreen_4 lightning = Hint<TutorialScreen_4>(t, 4, game.m_TutorialList, "点击必杀按钮，攻击全部敌人。");
		lightning.m_JianTou = Scene.Sprite("JianTou", lightning.transform).gameObject;
		lightning.m_ShanDianButton = t.FindChild("BigLightningButton", true).gameObject;

		// Hint of the morale screen at stage 2 (state 3): the four buffs light up, then AnNiu_ChuangGuan takes clicks
		ScreenShiqiCtrl shiqi = Root.Find("ScreenShiqi").GetComponent<ScreenShiqiCtrl>();
		TutorialScreen_3 morale = Hint<TutorialScreen_3>(shiqi.transform, 3, shiqi.m_TutorialList);
		Transform m = morale.transform;
		morale.m_JianTou = Scene.Sprite("JianTou", m).gameObject;
		morale.m_ChuangGuan = shiqi.transform.Find("AnNiu_ChuangGuan").gameObject;
		morale.m_State1 = Scene.Object("State1", m);
		morale.m_State2 = Scene.Object("State2", m);
		for (int i = 1; i <= 4; i++)
		{
			morale.m_XuanZhongIconList.Add(Scene.Sprite("XuanZhong" + i, morale.m_State1.transform).gameObject);
			morale.m_ShouZhiList.Add(Scene.Sprite("ShouZhi" + i, morale.m_State1.transform));
			morale.m_XuanZhongQuanList.Add(Scene.Sprite("XuanZhongQuan" + i, morale.m_State1.transform));
		}

		// The messages' frame (its only sprite is the background, above the point TutorialFrame moves: on the screen
		// when shown, above it when hidden), its OK button and the animations' widgets
		Transform frame = Scene.Object("TutorialFrame", t).transform;
		Scene.Sprite("Background", frame).transform.localPosition = new Vector3(0f, 200f, 0f);
		Scene.Label("TutorialText", frame).transform.localPosition = new Vector3(0f, 200f, 0f);
		Scene.Button("TutorialButton", t);
		Widgets(t, "TutorialTap", "HandTapSolid", "HandTapShadow", "HandTapTarget");
		Widgets(t, "TutorialElemental", "HandManaOneFinger", "ArrowManaOneFinger", "HandManaTarget");
		Widgets(t, "TutorialLightning", "HandLightningSolid", "HandLightningShadow");
		Widgets(t, "ManaBar", "ManaTutorialOverlay", "ManaTutorialArrow", "ManaTutorialArrowDest");
		Widgets(t, "LightningBar", "LightningTutorialOverlay", "LightningTutorialArrow", "LightningTutorialArrowDest");
		Widgets(t, "ElementalArrows", "ChangeElementalArrow");
		Scene.Object("ShouZhiDongHua_JiaoXue", t, typeof(UISprite), typeof(TweenPosition)).SetActive(false);

		// The messages of battle 3, each shown once the one before has hidden (the first 4 s into the battle)
		Transform messages = Scene.Object("TutorialMessages").transform;
		TutorialMessage tap = Message(messages, "TUTORIAL_TAP", false, typeof(TutorialAnimationTap));
		Trigger<TutorialTriggerBattleStart>(tap, "ShowTriggers", 4f).m_battleIndex = 3;
		Trigger<TutorialTriggerTap>(tap, "HideTriggers");
		Trigger<TutorialTriggerTotalBattle>(tap, "AbortTriggers"); // not on a replay of the battle once won
		TutorialMessage mana = Next(tap, "TUTORIAL_MANA", true, typeof(TutorialAnimationManaGlow), typeof(TutorialAnimationManaBarArrow));
		TutorialMessage elemental = Next(mana, "TUTORIAL_ELEMENTAL", true, typeof(TutorialAnimationElemental), typeof(TutorialAnimationShouZhi));
		// Its OK button closes it also for a hero with no power buttons on the screen (刘备's skills give none)
		TutorialMessage change = Next(elemental, "TUTORIAL_CHANGE_ELEMENTAL", true, typeof(TutorialAnimationChangeElementalArrow));
		change.m_animation[0].GetComponent<TutorialAnimationChangeElementalArrow>().m_arrowSpriteName = "ChangeElementalArrow";
		Trigger<TutorialTriggerChangedElemental>(change, "HideTriggers");
		TutorialMessage bar = Next(change, "TUTORIAL_LIGHTNING_BAR", true, typeof(TutorialAnimationLightningGlow), typeof(TutorialAnimationLightningBarArrow));
		bar.transform.Find("ShowTriggers").GetComponent<TutorialTriggerMessageHidden>().m_command = TutorialTriggerMessageHidden.TutorialCommand.FILL_DAZHAO;
		TutorialMessage strike = Next(bar, "TUTORIAL_LIGHTNING", false, typeof(TutorialAnimationLightning));
		Trigger<TutorialFangDaZhao>(strike, "HideTriggers");
		Trigger<TutorialTriggerUsedLightning>(strike, "HideTriggers");
		Next(strike, "TUTORIAL_DONE", true);
	}

	// A hint of a screen's tutorial list, hidden until its state's turn, with the tween that slides it in (and on it its
	// text, when the hint has one).
	private static T Hint<T>(Transform screen, float state, List<TutorialScreen_Main> list, string text = null) where T : TutorialScreen_Main
	{
		T hint = Scene.Add<T>(typeof(T).Name, screen);
		hint.m_TutorialStateNum = state;
		hint.m_TP_ShowTiShi = Scene.Add<TweenPosition>("TiShi", hint.transform);
		if (text != null)
			Scene.Label("TiShiText", hint.m_TP_ShowTiShi.transform, text);
		hint.gameObject.SetActive(false);
		list.Add(hint);
		return hint;
	}

	// A group of an animation's sprites and the places (…Target, …Dest) it moves them to.
	private static void Widgets(Transform screen, string name, params string[] sprites)
	{
		Transform group = Scene.Object(name, screen).transform;
		foreach (string sprite in sprites)
		{
			if (sprite.EndsWith("Target") || sprite.EndsWith("Dest"))
				Scene.Object(sprite, group).transform.localPosition = new Vector3(0f, -40f, 0f);
			else
				Scene.Sprite(sprite, group);
		}
	}

	// A message of battle 3 that pauses the game while shown: its frame with the text of that id (and an OK button
	// that closes it), its animations, and the trigger children; the player's death or the AI's run aborts it.
	private static TutorialMessage Message(Transform parent, string id, bool button, params Type[] animations)
	{
		GameObject go = Scene.Object(id, parent, typeof(TutorialMessage), typeof(TutorialFrame));
		TutorialFrame frame = go.GetComponent<TutorialFrame>();
		frame.m_textID = id;
		frame.m_showButton = button;
		TutorialMessage message = go.GetComponent<TutorialMessage>();
		message.m_battleNum = 3;
		message.m_pauseGame = true;
		message.m_animation = new List<GameObject>();
		foreach (string child in new[] { "Visuals", "ShowTriggers", "HideTriggers", "AbortTriggers" })
			Scene.Object(child, go.transform);
		foreach (Type animation in animations)
			message.m_animation.Add(Scene.Object(animation.Name, go.transform, animation));
		if (button)
			Trigger<TutorialTriggerFrameClosed>(message, "HideTriggers");
		Trigger<TutorialTriggerLeftGame>(message, "AbortTriggers");
		Trigger<TutorialTriggerDisable>(message, "AbortTriggers");
		return message;
	}

	// The message shown 1 s after the one before it has hidden.
	private static TutorialMessage Next(TutorialMessage previous, string id, bool button, params Type[] animations)
	{
		TutorialMessage message = Message(previous.transform.parent, id, button, animations);
		Trigger<TutorialTriggerMessageHidden>(message, "ShowTriggers", 1f).m_message = previous;
		return message;
	}

	private static T Trigger<T>(TutorialMessage message, string child, float delay = 0f) where T : TutorialTriggerBase
	{
		T trigger = message.transform.Find(child).gameObject.AddComponent<T>();
		trigger.m_delay = delay;
		return trigger;
	}
}
