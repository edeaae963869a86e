// The scenes the game loads, built in code as the engine's scene and prefab files would hold them: the parts
// every scene shares ("UI Root" with its camera and the CommonObject with its prefabs), the first scene,
// and the naming, feeding, map and debug scenes that Build makes when the engine loads them.
using KariKari;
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
			WindowStates(Field<Animator>(Field<TutorialWindow>(common, "TutorialWindowPrefab"), "animator"));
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
			new GameObject("GAv4").AddComponent<GoogleAnalytics>();
			new GameObject("_InitializeScene").AddComponent<_InitializeScene>();
		}
	}

	/// <summary>What the engine loads for a scene: the shared parts and the named scene's own.</summary>
	public static void Build(string sceneName)
	{
		BuildCommon();
		if (sceneName == "NameSettingScene") BuildNameSetting();
		else if (sceneName == "KariKariScene") BuildFeeding();
		else if (sceneName == "MapScene") BuildMap();
		else if (sceneName == "DebugScene") BuildDebugScene();
	}

	/// <summary>The title's controller, with its debug button template and a labelled start button.</summary>
	public static TitleController BuildTitle()
	{
		var title = SceneBuilder.Make<TitleController>();
		EngineHost.Set(title, "uiButtonPrefab", ButtonPrefab());
		SceneBuilder.Child("Label", Field<UIButton>(title, "GameStartButton").transform).AddComponent<UILabel>();
		return title;
	}

	/// <summary>The naming scene's controller with its parts and story; names are up to eight characters.</summary>
	public static NameSettingController BuildNameSetting()
	{
		var naming = SceneBuilder.Make<NameSettingController>("NameSettingController");
		EngineHost.Set(naming, "nameCharactorLimit", 8);
		DressNeko(Field<MyNeko>(naming, "myneko"));
		// Each story part's fade hands on to the next, the last to the name box; Enter in the box presses start.
		StoryPlayer story = Field<StoryPlayer>(naming, "Story");
		string[] next = { "PlayPt2", "PlayPt3", "ShowEnterNameArea" };
		for (int part = 1; part <= 3; part++)
		{
			StoryPt storyPart = Field<StoryPt>(story, "StoryPt" + part);
			EngineHost.Set(storyPart, "textKey", "story" + part);
			Field<TweenAlpha>(storyPart, "tween").onFinished.Add(new EventDelegate(story, next[part - 1]));
		}
		Field<UIInput>(naming, "NameSettingTextBox").onSubmit.Add(new EventDelegate(Field<UIButton>(naming, "StartButton"), "OnClick"));
		return naming;
	}

	/// <summary>The cat's art of the three size levels (blank) and its animator's three layers.</summary>
	static void DressNeko(MyNeko neko)
	{
		foreach (string part in new[] { "bodySprite", "eyeSprite", "mouthSprite" })
			EngineHost.Set(neko, part, new[] { Blank(100, 100), Blank(150, 150), Blank(200, 200) });
		foreach (string part in new[] { "eyePositions", "eyeScales", "mouthPositions", "mouthScales" })
			EngineHost.Set(neko, part, new[] { Vector3.one, Vector3.one, Vector3.one });
		Field<Animator>(neko, "animator").DefineLayers(3);
	}

	// What scene and prefab data hold below the builder's depth: every reference filled, a label on each button.
	static void Complete(Component part)
	{
		foreach (MonoBehaviour b in part.GetComponentsInChildren<MonoBehaviour>(true)) SceneBuilder.Fill(b);
		foreach (UIButton b in part.GetComponentsInChildren<UIButton>(true))
			if (b.GetComponentInChildren<UILabel>() == null) SceneBuilder.Child("Label", b.transform).AddComponent<UILabel>();
		foreach (ParticleSpawnar b in part.GetComponentsInChildren<ParticleSpawnar>(true))
		{
			var effect = new GameObject("effect").AddComponent<ParticleSystem>();
			EngineHost.MarkAsset(effect.gameObject);
			EngineHost.Set(b, "particleSys_Prefab", new[] { effect });
		}
	}

	static void CompletePrefab(Component prefab)
	{
		Complete(prefab);
		EngineHost.MarkAsset(prefab.gameObject);
	}

	static GameObject ButtonPrefab()
	{
		var button = SceneBuilder.Prefab<UIButton>("uiButtonPrefab");
		button.gameObject.AddComponent<UISprite>();
		SceneBuilder.Child("Label", button.transform).AddComponent<UILabel>();
		EngineHost.MarkAsset(button.gameObject);
		return button.gameObject;
	}

	/// <summary>The feeding scene's controller with its parts: the cat, paw, plate, facilities, title and battle button.</summary>
	public static KariKariController BuildFeeding()
	{
		using (EngineHost.Loading())
		{
			var feeding = SceneBuilder.Make<KariKariController>();
			EngineHost.Set(feeding, "uiButtonPrefab", ButtonPrefab());
			DressNeko(Field<MyNeko>(feeding, "myneko"));
			Field<Animator>(Field<MyNekoThoughtBalloon>(Field<MyNeko>(feeding, "myneko"), "thoughtBalloon"), "animator").Play("hide");
			Field<TitleScreen>(feeding, "titleScreen").gameObject.AddComponent<UIPanel>();
			Field<TransitionButton>(feeding, "battleTransitionButton").gameObject.AddComponent<UIButton>();
			for (int id = 1; id <= 8; id++)
				SceneBuilder.Make<OneFacility>("facility" + id, Field<FacilityIconList>(Field<Facility>(feeding, "facility"), "icons").transform);
			for (int id = 1; id <= 7; id++)
			{
				var chara = SceneBuilder.Make<FacilityChara>("chara" + id, Field<FacilityCharaManager>(feeding, "charaManager").transform);
				Field<Animator>(chara, "animator").DefineLayers(7);
				Field<Animator>(chara, "animator").Play("hide");
			}
			WindowStates(Field<Animator>(Field<FortuneWindow>(feeding, "fortuneWindow"), "animator"));
			Field<UISprite>(Field<TransitionButton>(feeding, "battleTransitionButton"), "blink").gameObject.SetActive(false);
			// The food pile rises from a tenth to half of the background's height as the stock fills.
			MountKariKari pile = Field<MountKariKari>(feeding, "mountKariKari");
			EngineHost.Set(pile, "minHeightRateInBG", 0.1f);
			EngineHost.Set(pile, "maxHeightRateInBG", 0.5f);
			Field<UIWidget>(pile, "background").width = 640;
			Field<UIWidget>(pile, "background").height = 1136;
			// The counters and labels that drive themselves from the model.
			Transform panel = Field<UIPanel>(feeding, "KariKariPanel").transform;
			SceneBuilder.Make<NowFood>("NowFood", panel);
			SceneBuilder.Make<FoodFrame>("FoodFrame", panel);
			SceneBuilder.Make<NekoWeight>("NekoWeight", panel);
			BrimmedFont full = Field<BrimmedFont>(SceneBuilder.Make<TimeRemaining>("TimeRemaining", panel), "fullLabel");
			SpriteTweener fullTween = Field<SpriteTweener>(SceneBuilder.Make<FullLabel>("FullLabel", full.transform), "tweener");
			EngineHost.Set(fullTween, "tweeners", new UITweener[] { Tween<TweenScale>(full.transform, "pop") });
			// Login: the button launches it, the terms links open their documents, a listener hears the SDK.
			UIButton loginButton = Field<UIButton>(feeding, "loginButton");
			LoginButton login = loginButton.gameObject.AddComponent<LoginButton>();
			Agreement agreement = Field<Agreement>(feeding, "agreement");
			EngineHost.Set(login, "agreement", agreement);
			loginButton.onClick.Add(new EventDelegate(login, "LaunchLogin"));
			foreach (string link in new[] { "OpenAgreementLite", "OpenTOS" }) Button(agreement, link);
			new GameObject("OnMobageLogin").AddComponent<OnMobageLogin>();
			Complete(feeding);
			PlateImage plate = Field<PlateImage>(Field<PlateSrc>(Field<Plate>(feeding, "plate"), "plateSrc"), "PlateImage_Prefab");
			EngineHost.Set(plate.gameObject.AddComponent<EatCollision>(), "plateImage", plate);
			CompletePrefab(plate);
			MyNekoEatTrigger mouth = Field<MyNekoEatTrigger>(Field<MyNeko>(feeding, "myneko"), "eatTrigger");
			EngineHost.Set(mouth, "boxCollider", mouth.gameObject.AddComponent<BoxCollider>());
			SpriteTweener weightTween = Field<SpriteTweener>(Field<FontParticle>(Field<MyNeko>(feeding, "myneko"), "fontParticlePrefab"), "spriteTweener");
			EngineHost.Set(weightTween, "tweeners", new UITweener[] { weightTween.gameObject.AddComponent<TweenScale>() });
			CompletePrefab(weightTween.transform.parent);
			CompletePrefab(Field<FortuneKariKari>(feeding, "fortuneKariKariPrefab"));
			return feeding;
		}
	}

	// A button named for the method its click calls.
	static void Button(MonoBehaviour target, string method)
	{
		SceneBuilder.Child(method, target.transform).AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
	}

	// A window's animator: opening settles in idle, closing in hide.
	static void WindowStates(Animator animator)
	{
		animator.DefineState("open", 0.5f, "idle");
		animator.DefineState("close", 0.5f, "hide");
	}

	public static readonly Color AreaNormal = new Color(0.5f, 0.5f, 0.5f), AreaSelectable = Color.white, AreaSelected = new Color(1f, 1f, 0f), AreaOccupied = new Color(1f, 0f, 0f);

	static T Tween<T>(Transform parent, string name) where T : UITweener
	{
		T tween = SceneBuilder.Child(name, parent).AddComponent<T>();
		tween.enabled = false;
		return tween;
	}

	// An area as its prefab holds it: the area image sized like the layout, its colours, a button with collider and sprite.
	static GameObject AreaPrefab()
	{
		Area area = SceneBuilder.Prefab<Area>("areaPrefab");
		area.areaImage.gameObject.AddComponent<UI2DSprite>().sprite2D = Sprite.Create(new Texture2D(960, 640), new Rect(0, 0, 960, 640), Vector2.zero);
		EngineHost.Set(area.areaImage, "m_normalColor", AreaNormal);
		EngineHost.Set(area.areaImage, "m_selectableColor", AreaSelectable);
		EngineHost.Set(area.areaImage, "m_selectedColor", AreaSelected);
		EngineHost.Set(area.areaImage, "m_occupiedColor", AreaOccupied);
		GameObject button = Field<UIButton>(area, "button").gameObject;
		button.AddComponent<BoxCollider>();
		button.AddComponent<UISprite>();
		EngineHost.MarkAsset(area.gameObject);
		return area.gameObject;
	}

	// A battle cat's entrance and two attacks; each tween's end tells the cat.
	static void DressBattleNeko(BattleNeko neko)
	{
		UITweener start = Tween<TweenScale>(neko.transform, "startAnim");
		start.onFinished.Add(new EventDelegate(neko, "EndStartAnim"));
		EngineHost.Set(neko, "startAnim", start);
		var attacks = new UITweener[] { Tween<TweenScale>(neko.transform, "attack1"), Tween<TweenScale>(neko.transform, "attack2") };
		foreach (UITweener attack in attacks) attack.onFinished.Add(new EventDelegate(neko, "EndBattleAnim"));
		EngineHost.Set(neko, "battleAnim", attacks);
	}

	// The cutin's animator sits on the cutin's own object, so its clips' events reach it. Every clip ends with End;
	// the fight opens with the gong, and each win and lose clip brings in the cats, then their struggle.
	static void DressCutin(BattleCutin cutin)
	{
		Object.Destroy(Field<Animator>(cutin, "cutinAnim").gameObject);
		Animator clips = cutin.gameObject.AddComponent<Animator>();
		EngineHost.Set(cutin, "cutinAnim", clips);
		foreach (string state in new[] { "Fight", "WinResult", "LoseResult" })
		{
			clips.DefineState(state, 1.5f);
			clips.DefineEvent(state, 1f, "End");
		}
		clips.DefineEvent("Fight", 0f, "GongStart");
		for (int n = 1; n <= 5; n++)
			foreach (string state in new[] { "Win" + n, "Lose" + n })
			{
				clips.DefineState(state, 2f);
				clips.DefineEvent(state, 0.25f, "CutinCat");
				clips.DefineEvent(state, 0.5f, "CutinStrunggle");
				clips.DefineEvent(state, 1f, "End");
			}
	}

	/// <summary>The map scene's controller with its parts, the map layout, the cat and the windows' tweens.</summary>
	public static MapController BuildMap()
	{
		EngineHost.LevelName = Constants.Map;
		var map = SceneBuilder.Make<MapController>("MapController");
		AreaMap areaMap = Field<AreaMap>(map, "areaMap");
		EngineHost.Set(areaMap, "mapSettingData", Resources.Load<TextAsset>("Map/mapSettingData"));
		EngineHost.Set(areaMap, "areaPrefab", AreaPrefab());
		DressNeko(Field<MyNeko>(map, "myneko"));
		SceneBuilder.Child("Label", Field<GameObject>(map, "NekoComment").transform).AddComponent<UILabel>();
		SceneBuilder.Make<MapNekoWeight>("MapNekoWeight", map.transform).gameObject.AddComponent<UILabel>();
		CameraManager cameras = Field<CameraManager>(map, "cameraManager");
		cameras.transform.localScale = Vector3.one * 0.005f;
		EngineHost.Set(cameras, "availableMoveRect", new Rect(-480, -320, 960, 640));
		BattleWindow battle = Field<BattleWindow>(map, "battleWindow");
		DressBattleNeko(Field<BattleNeko>(battle, "myNeko"));
		DressBattleNeko(Field<BattleNeko>(battle, "enemyNeko"));
		DressCutin(Field<BattleCutin>(battle, "battleCutin"));
		ResultWindow result = Field<ResultWindow>(battle, "m_ReultWindow_PreFab");
		EngineHost.Set(result, "openAnim", Tween<TweenScale>(result.transform, "openAnim"));
		Field<UITweener>(result, "openAnim").onFinished.Add(new EventDelegate(result, "EndOpenAnim"));
		EngineHost.MarkAsset(result.gameObject);
		TotalResult total = Field<TotalResult>(Field<TotalResultWindow>(map, "totalResult"), "totalResultPrefab");
		EngineHost.Set(total, "openAnim", Tween<TweenScale>(total.transform, "openAnim"));
		Field<UITweener>(total, "openAnim").onFinished.Add(new EventDelegate(total, "PlayConfetti"));
		Field<UIButton>(total, "button").onClick.Add(new EventDelegate(total, "PressNextButton"));
		EngineHost.Set(total, "ribonAnim", Tween<TweenScale>(total.transform, "ribonAnim"));
		EngineHost.MarkAsset(total.gameObject);
		return map;
	}

	/// <summary>The debug scene's controller and its buttons, with a control and level buttons for each of the eight facilities.</summary>
	public static DebugSceneController BuildDebugScene()
	{
		using (EngineHost.Loading())
		{
			var scene = SceneBuilder.Make<DebugSceneController>();
			var controls = new DebugFacilityControl[8];
			for (int i = 0; i < controls.Length; i++)
			{
				controls[i] = SceneBuilder.Make<DebugFacilityControl>("Facility" + (i + 1), scene.transform);
				EngineHost.Set(controls[i], "facilityId", i + 1);
				Button(controls[i], "LevelUp");
				Button(controls[i], "LevelDown");
			}
			EngineHost.Set(scene, "facilityControls", controls);
			foreach (string action in new[] { "SubmitForm", "ResetConquer", "HalfConquer", "AlmostClear", "Help", "ToNameSettingScene",
				"ToKariKariScene", "ToMapScene", "ResetData" })
				Button(scene, action);
			return scene;
		}
	}

	static Sprite Blank(int width, int height)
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

	// The left curtain closes by sliding from off-screen left to the middle, the right one from off-screen right.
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
		behaviour.transform.localPosition = new Vector3(curtain == "LeftCurten" ? left : right, 0, 0);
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
