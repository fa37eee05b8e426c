// The "Game" scene: the level with its BattleManager, the arena, the locators and the pooled objects.
using System;
using UnityEngine;

public static class GameScene
{
	public static void Build()
	{
		// The 3D camera behind and above the ballista, looking down the field (+z); its parent shakes on a
		// lightning strike and carries the camera controller (which places the camera for the battle).
		GameObject rig = Scene.Object("CameraRig", null, typeof(TweenPosition));
		GameObject main = Scene.Object("Main Camera", rig.transform, typeof(Camera));
		main.tag = "MainCamera";
		Scene.Object("Backdrop Camera", null, typeof(Camera)).GetComponent<Camera>().enabled = false;
		rig.AddComponent<MenuCameraController>();

		// The level: BattleManager (its PlayerManager and InputManager join this object) and five arenas
		GameObject level = Scene.Object("Level", null, typeof(AudioSource));
		BattleManager battle = level.AddComponent<BattleManager>();
		battle.m_arenaModels = new GameObject[5];
		for (int i = 0; i < battle.m_arenaModels.Length; i++)
			battle.m_arenaModels[i] = Scene.Object("Arena" + i, level.transform, typeof(Animation));
		Scene.Object("PooledObjects");

		// The grid's corners, the ballista and the wall (identity rotation: facing +z)
		Locator("locator_Back_L", -15f, 0f, 60f);
		Locator("locator_Back_R", 15f, 0f, 60f);
		Locator("locator_Front_L", -15f, 0f, 20f);
		Locator("locator_Front_R", 15f, 0f, 20f);
		Locator("locator_balista", 0f, 3f, 0f);
		Locator("locator_wall", 0f, 0f, 15f);

		// The field a tap aims at: its top face is the ground plane (y 0), x -20..20, z 15..65
		GameObject field = Locator("ClickableField", 0f, 0f, 40f);
		field.tag = Constants.tagClickableField;
		field.layer = 8;
		BoxCollider box = field.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, -0.5f, 0f);
		box.size = new Vector3(40f, 1f, 50f);
	}

	private static GameObject Locator(string name, float x, float y, float z)
	{
		GameObject go = Scene.Object(name);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}
}
