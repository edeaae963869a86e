// The scenes the start plays, built in code as the engine's scene files would hold them: the parts every
// scene shares ("UI Root" with its camera and the CommonObject with its prefabs) and the first scene.
using UnityEngine;

public static class GameScenes
{
	public const string First = "_InitializeScene";

	/// <summary>"UI Root" with its camera, and a CommonObject with its curtain, panel, dialog and tutorial prefabs.</summary>
	public static CommonObject BuildCommon()
	{
		using (EngineHost.Loading())
		{
			var root = new GameObject("UI Root");
			root.AddComponent<UIRoot>();
			GameObject cameraObject = SceneBuilder.Child("Camera", root.transform);
			cameraObject.tag = "MainCamera";
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 1f;
			cameraObject.AddComponent<UICamera>();

			var common = new GameObject("CommonObject").AddComponent<CommonObject>();
			EngineHost.Set(common, "curtenPanelPrefab", CurtainPrefab());
			EngineHost.Set(common, "CommonPanelPrefab", CommonPanelPrefab());
			EngineHost.Set(common, "CommonDialogPrefab", SceneBuilder.Prefab<CommonDialog>("CommonDialog").gameObject);
			SceneBuilder.Fill(common);
			foreach (var part in new Component[] { common.gameObject.AddComponent<RequestAppReview>(),
				common.gameObject.AddComponent<SuggestAppPopup>(), common.gameObject.AddComponent<ShowMobageAdIconList>() })
				SceneBuilder.Fill(part);
			return common;
		}
	}

	/// <summary>The first scene: the shared parts and _InitializeScene, whose Start sets the game going.</summary>
	public static void BuildFirst()
	{
		EngineHost.LevelName = First;
		using (EngineHost.Loading())
		{
			BuildCommon();
			new GameObject("_InitializeScene").AddComponent<_InitializeScene>();
		}
	}

	/// <summary>The naming scene's controller with its parts; names are up to eight characters.</summary>
	public static NameSettingController BuildNameSetting()
	{
		var naming = SceneBuilder.Make<NameSettingController>("NameSettingController");
		EngineHost.Set(naming, "nameCharactorLimit", 8);
		DressNeko(Field<MyNeko>(naming, "myneko"));
		StoryPlayer story = Field<StoryPlayer>(naming, "Story");
		for (int part = 1; part <= 3; part++) EngineHost.Set(Field<StoryPt>(story, "StoryPt" + part), "textKey", "story" + part);
		return naming;
	}

	/// <summary>The cat's art of the three size levels (blank) and its animator's three layers.</summary>
	public static void DressNeko(MyNeko neko)
	{
		foreach (string part in new[] { "bodySprite", "eyeSprite", "mouthSprite" })
			EngineHost.Set(neko, part, new[] { Blank(100, 100), Blank(150, 150), Blank(200, 200) });
		foreach (string part in new[] { "eyePositions", "eyeScales", "mouthPositions", "mouthScales" })
			EngineHost.Set(neko, part, new[] { Vector3.one, Vector3.one, Vector3.one });
		Field<Animator>(neko, "animator").DefineLayers(3);
	}

	public static Sprite Blank(int width, int height)
	{
		return Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
	}

	/// <summary>Types the name into the text box and presses the start button, as the player does.</summary>
	public static void EnterName(NameSettingController naming, string name)
	{
		UIInput box = Field<UIInput>(naming, "NameSettingTextBox");
		box.isSelected = true;
		box.Type(name);
		UICamera.Press(Field<UIButton>(naming, "StartButton").gameObject);
	}

	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
			| System.Reflection.BindingFlags.Public).GetValue(target);
	}

	// The left curtain closes by sliding from off-screen left to the middle; the right one leaves to the right.
	static GameObject CurtainPrefab()
	{
		var manager = SceneBuilder.Make<CurtenManager>("CurtenPanel");
		SetLimits(manager, "LeftCurten", -Screen.width, 0f);
		SetLimits(manager, "RightCurten", 0f, Screen.width);
		EngineHost.MarkAsset(manager.gameObject);
		return manager.gameObject;
	}

	static void SetLimits(CurtenManager manager, string curtain, float left, float right)
	{
		var behaviour = Field<CurtenBehaviour>(manager, curtain);
		EngineHost.Set(behaviour, "leftLimit", left);
		EngineHost.Set(behaviour, "rightLimit", right);
		behaviour.transform.localPosition = new Vector3(left, 0, 0);
	}

	static GameObject CommonPanelPrefab()
	{
		var panel = new GameObject("CommonPanel");
		SceneBuilder.Make<InformationBar>("InformationBar", panel.transform);
		var settings = SceneBuilder.Make<SettingOpenButton>("SettingOpenButton", panel.transform);
		// The settings window's buttons carry their labels, and its debug button template is a labelled button.
		SettingWindow window = Field<SettingWindow>(settings, "settingWindowPrefab");
		foreach (string button in new[] { "closeButton", "mobageButton", "inquiryButton", "privacyPolicyButton" })
			SceneBuilder.Child("Label", Field<UIButton>(window, button).transform).AddComponent<UILabel>();
		GameObject debugButton = Field<GameObject>(window, "uiButtonPrefab");
		debugButton.AddComponent<UIButton>();
		debugButton.AddComponent<UISprite>();
		SceneBuilder.Child("Label", debugButton.transform).AddComponent<UILabel>();
		EngineHost.MarkAsset(window.gameObject);
		EngineHost.MarkAsset(debugButton);
		EngineHost.MarkAsset(panel);
		return panel;
	}
}
