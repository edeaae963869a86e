// The rules and branches J28-J36 rest on: debug buttons, screen-fit cases, effects, tangents, text and asserts.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolRulesTests : GameTest
{
	/// <summary>
	/// Reads the saved game back from the "SaveData" preference rather than from the live model, so
	/// a passing check proves that the button also wrote the save.
	/// </summary>
	static bool[] Occupied() { return CustomJsonMapper.ToObject<UserData>(PlayerPrefs.GetString("SaveData")).isAreaOccupiedArray; }

	[Fact]
	public void MapButtonsConquerNoneHalfOrAllButOneAndSaveEachTime()
	{
		CommonObject common = StartWithNewCat();
		DebugSceneController scene = GameScenes.BuildDebugScene();
		EngineHost.Frame();

		// Of the 24 areas, HalfConquer marks indices 0 to 11, AlmostClear marks 0 to 22 and leaves
		// only the last one open, and ResetConquer keeps only area 0. Each result is checked in
		// the save, and the first click also shows the map-progress dialog.
		ToolTests.Click(scene, "HalfConquer");
		Assert.Equal(Enumerable.Range(0, 24).Select(i => i < 12).ToArray(), Occupied());
		Assert.Equal(GameModel.Instance.GetText("debug_mapprogress"), ToolTests.DialogTitle(common));
		ToolTests.Click(scene, "AlmostClear");
		Assert.Equal(Enumerable.Range(0, 24).Select(i => i < 23).ToArray(), Occupied());
		ToolTests.Click(scene, "ResetConquer");
		Assert.Equal(Enumerable.Range(0, 24).Select(i => i == 0).ToArray(), Occupied());

		// With the debug build flag off, the same button does nothing: the count stays at the
		// single area left by the reset, and no exception is raised.
		EngineHost.IsDebugBuild = false;
		ToolTests.Click(scene, "HalfConquer");
		Assert.Equal(1, GameModel.Instance.Map.GetOccupyAreaCount());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DataResetWipesTheSaveAndStoresFreshData()
	{
		CommonObject common = StartWithNewCat();
		// The name is given and saved first, so the reset has something to wipe in both the model
		// and the stored save.
		GameModel.Instance.User.NekoName = "Tama";
		common.Save();
		DebugSceneController scene = GameScenes.BuildDebugScene();
		EngineHost.Frame();

		ToolTests.Click(scene, "ResetData");
		Assert.Null(GameModel.Instance.User.NekoName);
		Assert.Null(CustomJsonMapper.ToObject<UserData>(PlayerPrefs.GetString("SaveData")).nekoName);
		// The save file in the temporary cache folder must hold exactly the same text as the
		// preference, so the reset writes both stores.
		Assert.Equal(PlayerPrefs.GetString("SaveData"), File.ReadAllText(Path.Combine(Application.temporaryCachePath, "save.dat")));
		Assert.Equal(GameModel.Instance.GetText("debug_datareset"), ToolTests.DialogTitle(common));
	}

	[Fact]
	public void TextThatIsNoNumberStopsTheSubmitBeforeSaving()
	{
		StartWithNewCat();
		DebugSceneController scene = GameScenes.BuildDebugScene();
		EngineHost.Frame();
		// Fields are applied in order. The valid food value 4 reaches the model before "lots"
		// fails to parse, and the FormatException ends the submit before anything is saved, so no
		// SaveData key exists.
		ToolTests.TypeInto(scene, "oneClickFood", "4");
		ToolTests.TypeInto(scene, "nowKariKari", "lots");

		ToolTests.Click(scene, "SubmitForm");
		Assert.IsType<FormatException>(Assert.Single(EngineHost.Exceptions));
		Assert.Equal(4, GameModel.Instance.Food.OneClickFood);
		Assert.False(PlayerPrefs.HasKey("SaveData"));
	}

	[Fact]
	public void SceneButtonsLeaveWithoutSavingAndFacilityButtonsBuyAndSellALevel()
	{
		StartWithNewCat();
		DebugSceneController scene = GameScenes.BuildDebugScene();
		EngineHost.Frame();
		// The third facility control drives facility 3, so in this scene the control index is one
		// less than the facility id.
		var control = Get<DebugFacilityControl[]>(scene, "facilityControls")[2];
		UILabel level = Get<UILabel>(control, "levelLabel");

		// Two level-ups give level 2 in both the label and the model. Two level-downs return the
		// label to 0 and remove the facility's data entirely instead of keeping a level-0 record.
		ToolTests.Click(control, "LevelUp");
		ToolTests.Click(control, "LevelUp");
		Assert.Equal("2", level.text);
		Assert.Equal(2, GameModel.Instance.Facility.GetFacilityData(3).level);
		ToolTests.Click(control, "LevelDown");
		ToolTests.Click(control, "LevelDown");
		Assert.Equal("0", level.text);
		Assert.Null(GameModel.Instance.Facility.GetFacilityData(3));

		// A value that is typed but not submitted is dropped when the player leaves by a scene
		// button: the map loads, no save is written and the food setting keeps its old value.
		ToolTests.TypeInto(scene, "oneClickFood", "9");
		ToolTests.Click(scene, "ToMapScene");
		RunUntilLoaded(Constants.Map);
		Assert.Equal(Constants.Map, Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("SaveData"));
		Assert.NotEqual(9, GameModel.Instance.Food.OneClickFood);
		Assert.Empty(EngineHost.Exceptions);
	}

	static void AssertRect(float x, float y, float w, float h, Rect r)
	{
		// Compares all four rectangle parts at once with a tolerance of 0.001, which absorbs the
		// rounding in fitted values such as 0.078 and 0.844.
		Assert.Equal(new[] { x, y, w, h }, new[] { r.x, r.y, r.width, r.height }, (a, b) => Math.Abs(a - b) < 1e-3f);
	}

	[Fact]
	public void AWiderScreenKeepsTheViewAndPushesTheSideEdgesOut()
	{
		// The 768x1024 screen is wider than the 640x960 base, so the height still decides: Scale
		// is 1024/960 and the orthographic size stays 1. At base height the screen is 960*0.75 =
		// 720 units wide, 80 more than the base, so the left and right edges move out by 40 each
		// while the header stays put.
		Screen.width = 768; Screen.height = 1024;
		Transform left = new GameObject("Left").transform, right = new GameObject("Right").transform, header = new GameObject("Header").transform;
		Camera camera = ToolTests.BuildCamera<CameraController>(true, c =>
		{
			c.leftEdgeObj = new[] { left }; c.rightEdgeObj = new[] { right }; c.headerObj = new[] { header };
		});

		Assert.Equal(1f, camera.orthographicSize);
		Assert.Equal(1024f / 960f, CameraController.Scale, 4);
		Assert.Equal(new[] { -40f, 40f, 0f }, new[] { left.localPosition.x, right.localPosition.x, header.localPosition.y });
	}

	[Fact]
	public void APerspectiveCameraOnATallerScreenWidensItsAngleAndShiftsHeadersOnScreen()
	{
		// On 1080x1920 the width decides instead, and Scale is 1080/640 = 1.6875, which turns base
		// units into screen pixels.
		Screen.width = 1080; Screen.height = 1920;
		Transform header = SceneBuilder.Child("Header", new GameObject("Panel").transform).transform;
		Vector3 start = new Vector3(0, 2, 10);
		header.localPosition = start;
		Camera camera = ToolTests.BuildCamera<CameraController>(false, c => c.headerObj = new[] { header });

		// The base 640x960 view's right edge, 10 units ahead, lands on the screen's right edge.
		Assert.Equal(1080f, camera.WorldToScreenPoint(new Vector3(10 * (float)Math.Tan(Math.PI / 6) * 2 / 3, 0, 10)).x, 1);
		// The header's 88-unit push times the 1.6875 scale is the expected rise in pixels. Its
		// depth of 10 is kept, so only its height changes.
		Assert.Equal(88 * 1.6875f, camera.WorldToScreenPoint(header.position).y - camera.WorldToScreenPoint(start).y, 2);
		Assert.Equal(10f, header.position.z, 3);
	}

	[Fact]
	public void TheOtherFitFillsTallerScreensOrBoxesTheViewAndThenLeaves()
	{
		// On 1080x1920 the perspective camera's vertical angle grows so the base width fits:
		// tan(30°)*(1920/1080)/(960/640) ≈ 0.684, which gives about 68.77 degrees, with an
		// orthographic size of 1.185. The boxed camera keeps the base shape: 1080*960/640 = 1620
		// of 1920 pixels, a height of 0.844 with bars of 0.078 above and below.
		Screen.width = 1080; Screen.height = 1920;
		Camera show = ToolTests.BuildCamera<KRCameraController>(false);
		Camera tallBox = ToolTests.BuildCamera<KRCameraController>(true, k => k.clipMode = KRCameraController.CLIP_MODE.BLACK_RECT);
		EngineHost.Frame();
		Assert.Equal(new[] { 68.765f, 1.185f }, new[] { show.fieldOfView, show.orthographicSize }, (a, b) => Math.Abs(a - b) < 1e-3f);
		AssertRect(0, 0.078f, 1, 0.844f, tallBox.rect);
		// After one frame, the fitter has removed itself from the camera it set up.
		Assert.Null(show.GetComponent<KRCameraController>());

		// On the wider 768x1024 screen the angle stays at the base 60 degrees. Boxing gives the
		// base width of 1024*640/960 ≈ 682.7 of 768 pixels, a width of 0.8889 with bars of 0.0556
		// at the sides.
		Screen.width = 768; Screen.height = 1024;
		Camera wideShow = ToolTests.BuildCamera<KRCameraController>(false);
		Camera wideBox = ToolTests.BuildCamera<KRCameraController>(true, k => k.clipMode = KRCameraController.CLIP_MODE.BLACK_RECT);
		Assert.Equal(60f, wideShow.fieldOfView);
		AssertRect(0.0556f, 0, 0.8889f, 1, wideBox.rect);
	}

	/// <summary>
	/// Records the global fog settings at the moment the camera begins to render, which is the
	/// window in which the camera's own fog must apply.
	/// </summary>
	class FogProbe : MonoBehaviour
	{
		public bool fog;
		public Color color;
		void OnPreRender() { fog = RenderSettings.fog; color = RenderSettings.fogColor; }
	}

	[Fact]
	public void ACameraHasItsOwnFogOnlyWhileItRenders()
	{
		Camera camera = ToolTests.BuildCamera<CameraFogSetting>(false);
		FogProbe probe = camera.gameObject.AddComponent<FogProbe>();
		// The global colour is set to black first, so the test can see that the camera's gray fog
		// is used for its render and then put back.
		RenderSettings.fogColor = Color.black;

		EngineHost.Render(camera);
		Assert.True(probe.fog);
		Assert.Equal(Color.gray, probe.color);
		Assert.False(RenderSettings.fog);
		Assert.Equal(Color.black, RenderSettings.fogColor);
	}

	/// <summary>
	/// Gives the tweener a single alpha tween of the given duration by replacing its private tween
	/// list, so its timing is known exactly.
	/// </summary>
	static SpriteTweener Tweens(SpriteTweener tweener, float duration)
	{
		var tween = tweener.gameObject.AddComponent<TweenAlpha>();
		tween.duration = duration;
		EngineHost.Set(tweener, "tweeners", new UITweener[] { tween });
		return tweener;
	}

	/// <summary>
	/// Builds a playing particle system with the given duration and a renderer, then adds the
	/// effect component under test to the same object.
	/// </summary>
	static T Particle<T>(float duration) where T : Component
	{
		var system = new GameObject(typeof(T).Name).AddComponent<ParticleSystem>();
		system.duration = duration;
		system.gameObject.AddComponent<Renderer>();
		system.Play();
		return system.gameObject.AddComponent<T>();
	}

	[Fact]
	public void OneShotEffectsEndAndDestroyThemselves()
	{
		SpriteParticle sprite; FontParticle font; FxLayer fx; ParticleCleaner cleaner;
		int finished = 0;
		using (EngineHost.Loading())
		{
			sprite = SceneBuilder.Make<SpriteParticle>();
			Tweens(Get<SpriteTweener>(sprite, "spriteTweener"), 0.5f);
			font = SceneBuilder.Make<FontParticle>();
			Tweens(Get<SpriteTweener>(font, "spriteTweener"), 0.5f);
			fx = Particle<FxLayer>(1f);
			EngineHost.Set(fx, "isAutoDestroy", true);
			cleaner = Particle<ParticleCleaner>(0.5f);
		}
		// Only the font effect gets a finish callback, and it counts calls so the test can see
		// that it runs exactly once.
		font.onFinishCallBack = () => finished++;
		font.Initialize(true);
		EngineHost.Frame();
		// By its first frame, the effect layer has put its renderer on the Effect sorting layer.
		Assert.Equal("Effect", fx.renderer.sortingLayerName);

		// The three half-second effects are alive at 0.4 seconds and gone by 0.6. The one-second
		// auto-destroy layer outlives them and is gone by 1.1.
		EngineHost.RunFor(0.4f);
		Assert.True(sprite && font && fx && cleaner);
		EngineHost.RunFor(0.2f);
		Assert.False(sprite || font || cleaner);
		Assert.True(fx);
		Assert.Equal(1, finished);
		EngineHost.RunFor(0.5f);
		Assert.False(fx);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TweenerRunsItsLoopsAndFinishesOnceAndAFullLabelRestartsItWhenShown()
	{
		SpriteTweener tweener;
		FullLabel full;
		int finished = 0;
		using (EngineHost.Loading())
		{
			tweener = Tweens(SceneBuilder.Make<SpriteTweener>(), 0.5f);
			full = SceneBuilder.Make<FullLabel>();
			Tweens(Get<SpriteTweener>(full, "tweener"), 1f);
		}
		tweener.onFinished.Add(new EventDelegate(() => finished++));
		// With a 0.5 s tween, three forward loops take 1.5 s, so nothing has finished at 1.4 s,
		// one finish is reported by 1.6 s, and no more follow in the next second. Two backward
		// loops take 1.0 s, so the second finish comes between 0.9 and 1.1 s.
		tweener.PlayFoward(true, 3);
		EngineHost.RunFor(1.4f);
		Assert.Equal(0, finished);
		EngineHost.RunFor(0.2f);
		Assert.Equal(1, finished);
		EngineHost.RunFor(1f);
		Assert.Equal(1, finished);
		tweener.PlayBackward(true, 2);
		EngineHost.RunFor(0.9f);
		Assert.Equal(1, finished);
		EngineHost.RunFor(0.2f);
		Assert.Equal(2, finished);

		// The label's one-second tween finished long ago, so its factor is 1. Hiding and showing
		// the label restarts it, and half a second later it is about halfway.
		UITweener fullTween = full.GetComponentInChildren<UITweener>();
		Assert.Equal(1f, fullTween.tweenFactor);
		full.gameObject.SetActive(false);
		full.gameObject.SetActive(true);
		EngineHost.RunFor(0.5f);
		Assert.Equal(0.5f, fullTween.tweenFactor, 1);
	}

	[Fact]
	public void ConfettiSmokeDrumAndHornPlay()
	{
		StartWithNewCat();
		EffectSpawner effects;
		CheerControls cheer;
		using (EngineHost.Loading())
		{
			effects = SceneBuilder.Make<EffectSpawner>();
			// A child system under the confetti lets the test check that play and stop also reach
			// nested systems.
			SceneBuilder.Child("Sparks", Get<ParticleSystem>(effects, "confetti").transform).AddComponent<ParticleSystem>();
			cheer = SceneBuilder.Make<CheerControls>();
			Get<GameObject>(cheer, "Drum").AddComponent<Animation>();
			Get<GameObject>(cheer, "Horn").AddComponent<Animation>();
		}
		effects.PlayConfetti();
		effects.PlaySmoke();
		Assert.All(effects.GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
		effects.StopConfetti();
		effects.StopSmoke();
		Assert.All(effects.GetComponentsInChildren<ParticleSystem>(), p => Assert.False(p.isPlaying));

		// The drum and horn sounds are held back briefly. Right after the calls the drum sound has
		// not played. After 0.15 s both button animations run, and the two sounds are the last
		// ones played, drum first.
		cheer.PlayDrum();
		cheer.PlayHorn();
		Assert.DoesNotContain("Don", EngineHost.Played);
		EngineHost.RunFor(0.15f);
		Assert.True(Get<GameObject>(cheer, "Drum").GetComponent<Animation>().IsPlaying("Button"));
		Assert.True(Get<GameObject>(cheer, "Horn").GetComponent<Animation>().IsPlaying("Button"));
		Assert.Equal(new[] { "Don", "Pafu" }, EngineHost.Played.Skip(EngineHost.Played.Count - 2));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TangentsFollowMirroredUVsAndStayAtRightAnglesToTheNormal()
	{
		foreach (string method in new[] { "Solve", "CalculateMeshTangents" })
		{
			// Mirrored UVs make u run against x, so the tangent points along -x and its w, the
			// handedness sign, is -1. With the normal tilted to (0.6, 0, 0.8), the u direction (1,
			// 0, 0) minus its part along the normal is (0.64, 0, -0.48), which normalises to (0.8,
			// 0, -0.6).
			Assert.All(ToolTests.Tangents(method, ToolTests.Quad(-1)), t => Assert.Equal(new Vector4(-1, 0, 0, -1), t));
			Mesh tilted = ToolTests.Quad();
			tilted.normals = tilted.normals.Select(n => new Vector3(0.6f, 0, 0.8f)).ToArray();
			Assert.All(ToolTests.Tangents(method, tilted), t => Assert.Equal(new[] { 0.8f, 0, -0.6f, 1 }, new[] { t.x, t.y, t.z, t.w }, (a, b) => Math.Abs(a - b) < 1e-4f));
		}
		// A fifth vertex that no triangle uses gets no tangent contributions, and Solve gives it
		// (0, 0, 0, 1).
		Mesh extra = ToolTests.Quad();
		extra.vertices = extra.vertices.Concat(new[] { new Vector3(5, 5, 0) }).ToArray();
		extra.uv = extra.uv.Concat(new[] { Vector2.zero }).ToArray();
		extra.normals = extra.normals.Concat(new[] { new Vector3(0, 0, 1) }).ToArray();
		Assert.Equal(new Vector4(0, 0, 0, 1), ToolTests.Tangents("Solve", extra)[4]);
	}

	[Fact]
	public void TextMarksMissingKeysColoursTagsJoinsLinesAndReadsSceneKeys()
	{
		// The language is set to English, yet the manager's current language reads Japanese and
		// the lookups return the Japanese texts.
		EngineHost.Language = SystemLanguage.English;
		EngineHost.LevelName = Constants.KariKari;

		// A missing key comes back wrapped in ### markers instead of failing, so gaps show on
		// screen.
		Assert.Equal("###nokey###", LocalizationManager.Get("nokey"));
		Assert.Equal("Japanese", LocalizationManager.GetCurrentLanguage());
		// Texts keep their colour tags, closed by [-], and multi-line entries come back joined
		// with \n.
		Assert.Equal("おさらがいっぱい！[EF5354]ネコまで引っぱろう[-]", LocalizationManager.Get("tutorial2"));
		Assert.Equal("肉球をタップすると\nカリカリが出るよ！", LocalizationManager.Get("tutorial0"));
		// Scene texts are read from the entries for the level set above.
		Assert.Equal("バトルへ", LocalizationManager.GetSceneText("transitionButton"));
	}

	[Fact]
	public void AssertsActOnlyInADebugBuild()
	{
		// In a debug build a null argument throws and logs an error. Once the flag is off, a
		// failing assert neither throws nor logs, so the log holds only the first message.
		Assert.Throws<Exception>(() => DebugUtils.AssertNotNull(null, "missing"));
		EngineHost.IsDebugBuild = false;
		DebugUtils.Assert(false, "ignored");
		Assert.Equal(new[] { "Error: missing" }, EngineHost.Logs);
	}
}
