// The "Menu" scene: the managers, the UI root with its cameras and the screens, with the names and the
// editor-set fields the code reads. Art is a blank placeholder.
using System;
using Assets.Scripts.AddScripts;
using UnityEngine;

public static partial class MenuScene
{
	/// <summary>The UI root that holds the screens.</summary>
	public static Transform Root;

	public static void Build()
	{
		// Managers
		GameObject manager = Scene.Object("GameManager", null, typeof(AudioSource));
		GameManager gameManager = manager.AddComponent<GameManager>();
		gameManager.m_audio = manager.GetComponent<AudioSource>();
		Scene.Object("MusicManager", manager.transform, typeof(AudioSource), typeof(TweenVolume), typeof(MusicManager));
		Scene.Object("StoreManager", manager.transform, typeof(StoreManagerBase));
		Scene.Object("SegmentsManager", null, typeof(SegmentsManager));
		MenuManager menu = Scene.Add<MenuManager>("MenuManager");
		menu.m_firstScreen = "ScreenFengmian";
		menu.m_musicManager = manager.GetComponentInChildren<MusicManager>();
		gameManager.m_menu = menu;
		Scene.Object("Console", null, typeof(Console));
		Scene.Object("I18NManager", null, typeof(I18NManager));
		Scene.Object("GlobalMethod", null, typeof(GlobalMethod));
		Scene.Object("Enemies");
		Scene.Object("Tutorial", null, typeof(Tutorial_Main));

		// UI root, its 2D camera and the 3D camera for models shown in the menus
		Root = Scene.Object("UI Root").transform;
		GameObject camera2D = Scene.Object("Camera", Root, typeof(Camera), typeof(UICamera));
		camera2D.layer = Root.gameObject.layer = LayerMask.NameToLayer("NGUI");
		// NGUI's UI camera is orthographic: a unit of the UI root a pixel, the screen's centre at the root's origin
		camera2D.GetComponent<Camera>().orthographic = true;
		camera2D.GetComponent<Camera>().orthographicSize = UnityEngine.Screen.height / 2f;
		GameObject camera3D = Scene.Object("Camera3D", Root, typeof(Camera));
		camera3D.GetComponent<Camera>().enabled = false;

		UiCtrl ui = Scene.Add<UiCtrl>("UiCtrl", Root);
		ui.m_Camrera2D = camera2D.GetComponent<Camera>();
		ui.m_Camera3D = camera3D.GetComponent<Camera>();
		ui.LuoyeLiziGO = Scene.Object("LuoyeLizi", Root);
		ui.LizixiaoguoGO = Scene.Object("Lizixiaoguo", Root);
		ui.LuoyeLiziGO.SetActive(false);
		ui.LizixiaoguoGO.SetActive(false);
		ui.TishikuangGO = Tishikuang();
		ui.QuerenkuangGO = Querenkuang();
		ui.BaojiGO = PlayerLoop.NewPrefab("Baoji");
		ui.LoadingGO = PlayerLoop.NewPrefab("Loading");
		ScreenSplash loading = ui.LoadingGO.AddComponent<ScreenSplash>();
		loading.m_state = ScreenSplash.State.LOADING;
		Art(loading);
		ui.AllBgGO = AllBg();
		ui.FengmianBgGO = PlayerLoop.NewPrefab("FengmianBg");
		ui.FengmianBgGO.AddComponent<FengmianBgCtrl>().Yuns = new Transform[] { PlayerLoop.NewPrefab("Yun", ui.FengmianBgGO.transform).transform };
		PlayerLoop.NewPrefab("Yun", ui.FengmianBgGO.GetComponent<FengmianBgCtrl>().Yuns[0]).AddComponent<UISprite>();

		ConnectEclipseCtrl connect = Scene.Add<ConnectEclipseCtrl>("ConnectEclipse", Root);
		connect.GoumaichenggongTran = Scene.Object("Goumaichenggong", Root, typeof(UISprite)).transform;
		connect.GoumaichenggongTran.gameObject.SetActive(false);
		Scene.Object("Shanshuo", Root, typeof(ShanshuoCtrl));
		XingyunLibaoCtrl libao = Scene.Add<XingyunLibaoCtrl>("XingyunLibao", Root);
		libao.LibaoGO = Scene.Object("LibaoGO", libao.transform);
		MessageButton("BtnLingqu", libao.LibaoGO.transform, libao.gameObject, "OnClick");
		MessageButton("BtnClose", libao.LibaoGO.transform, libao.gameObject, "OnClick");

		connect.FengmianTran = Fengmian().transform;
		Pause();
		BuildGameScreen();
		BuildMenuScreens();
		BuildTutorial();
	}

	/// <summary>The tutorial's hints and messages in the screens (TutorialScene.cs).</summary>
	static partial void BuildTutorial();

	/// <summary>The other menu screens and dialogs (MenuScreens.cs).</summary>
	static partial void BuildMenuScreens();

	/// <summary>The battle's screen, ScreenGame, and what it holds (ScreenGameScene.cs).</summary>
	static partial void BuildGameScreen();

	/// <summary>The splash's blank placeholder textures.</summary>
	public static void Art(ScreenSplash splash)
	{
		splash.m_images = new Texture2D[] { new Texture2D(4, 4), new Texture2D(4, 4) };
		splash.m_blankBackground = splash.m_loadingText = splash.m_loadingDot = new Texture2D(4, 4);
		splash.m_frontLoadingBar = splash.m_backLoadingBar = new Texture2D(4, 4);
	}

	/// <summary>A screen: a MenuScreen of that class under the UI root, with its panel.</summary>
	public static T Screen<T>(string name) where T : MenuScreen
	{
		GameObject go = Scene.Object(name, Root, typeof(UIPanel));
		return go.AddComponent<T>();
	}

	/// <summary>A button whose clicks go to target's function, as NGUI's UIButtonMessage sends them.</summary>
	public static GameObject MessageButton(string name, Transform parent, GameObject target, string function)
	{
		GameObject button = Scene.Button(name, parent);
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		message.trigger = UIButtonMessage.Trigger.OnClick;
		return button;
	}

	// 封面
	private static ScreenFengmianCtrl Fengmian()
	{
		ScreenFengmianCtrl screen = Screen<ScreenFengmianCtrl>("ScreenFengmian");
		Transform t = screen.transform;
		screen.Fengmian = Scene.Object("Fengmian", t);
		Transform zhekou = Scene.Object("Zhekou", screen.Fengmian.transform).transform;
		screen.ShanshuoUi = Scene.Sprite("Shanshuo", zhekou);
		Scene.Sprite("Backgroundzhekou", zhekou);
		foreach (string name in new[] { "Btnkaishi", "BtnShangcheng", "BtnJineng", "BtnDuihuan", "BtnGongneng", "BtnTuichu" })
		{
			Scene.Button(name, screen.Fengmian.transform);
		}
		screen.GongnengBtnParent = Scene.Object("Gongneng", screen.Fengmian.transform).transform;
		string[] gongneng = { "BtnShezhi", "BtnBangzhu", "BtnGuanyu", "BtnShezhi2" };
		screen.GongnengBtnGOs = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			screen.GongnengBtnGOs[i] = Scene.Button(gongneng[i], screen.GongnengBtnParent);
		}
		screen.XinshoulibaoGO = PlayerLoop.NewPrefab("Xinshoulibao");
		MessageButton("BtnXinshoulibao", screen.XinshoulibaoGO.transform, screen.gameObject, "OnClick");
		return screen;
	}

	// 提示框: a toast that shows its message for a while
	private static GameObject Tishikuang()
	{
		GameObject go = PlayerLoop.NewPrefab("Tishikuang");
		go.AddComponent<TishikuangCtrl>().Message = Scene.Label("Message", go.transform);
		return go;
	}

	// 确认框: a confirmation dialog whose buttons report to the screen that opened it
	private static GameObject Querenkuang()
	{
		GameObject go = PlayerLoop.NewPrefab("Querenkuang");
		QuerenkuangCtrl ctrl = go.AddComponent<QuerenkuangCtrl>();
		ctrl.Labels = new UILabel[]
		{
			Scene.Label("Title", go.transform, "提示"),
			Scene.Label("Message", go.transform, "黄金不足，是否前往商城？"),
			Scene.Label("Label", MessageButton("BtnQueding", go.transform, go, "OnBtnClick").transform, "确定"),
			Scene.Label("Label", MessageButton("BtnQuxiao", go.transform, go, "OnBtnClick").transform, "取消"),
		};
		return go;
	}

	// The top bar of the menu screens: gold, trophies and the buttons that report to the screen, along the top edge
	private static GameObject AllBg()
	{
		GameObject go = PlayerLoop.NewPrefab("AllBg");
		UIBgCtrl ctrl = go.AddComponent<UIBgCtrl>();
		Transform coins = Scene.Object("Coins", go.transform).transform;
		ctrl.CoinLabel = Scene.Label("CoinLabel", coins);
		coins.localPosition = new Vector3(400f, 320f, 0f);
		MessageButton("BtnAddCoin", coins, go, "OnBtnClick");
		ctrl.JiangbeiLabel = Scene.Label("JiangbeiLabel", go.transform);
		ctrl.QuanAll = Scene.Object("QuanAll", go.transform).transform;
		ctrl.YunAll = Scene.Object("YunAll", go.transform).transform;
		MessageButton("BtnReturn", go.transform, go, "OnBtnClick").transform.localPosition = new Vector3(-580f, 320f, 0f);
		return go;
	}
}
