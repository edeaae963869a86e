// J28-J36: the debug screens, screen fit, effects, mesh tools, text, main menu, the SDK's editor data and utilities.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolTests : GameTest
{
	internal static void TypeInto(object owner, string field, string text)
	{
		// The box is emptied first, so the typed text replaces the current value instead of being
		// appended to it.
		UIInput box = Get<UIInput>(owner, field);
		box.value = "";
		box.Type(text);
	}

	// The player presses the button of the scene named for the method it calls.
	internal static void Click(Component owner, string method)
	{
		// Finds the first button under the owner whose object name matches. First throws if there
		// is no such button, which fails the test.
		UICamera.Press(owner.GetComponentsInChildren<UIButton>().First(b => b.name == method).gameObject);
	}

	internal static string DialogTitle(CommonObject common)
	{
		// Reads the title label of the shared dialog through its private fields.
		return Get<UILabel>(Get<CommonDialog>(common, "commonDialog"), "titleLabel").text;
	}

	[Fact]
	public void DebugSceneAppliesTypedValuesShowsThemBackAndSaves()
	{
		CommonObject common = StartWithNewCat();
		DebugSceneController scene = GameScenes.BuildDebugScene();
		EngineHost.Frame();
		// The weight is shown with three decimals in the F3 format, which is why 4.5 reads back as
		// 4.500.
		Assert.Equal(GameModel.Instance.Food.NekoWeight.ToString("F3"), Get<UIInput>(scene, "nekoWeight").value);
		int plate = GameModel.Instance.Plate.GetNowLevel();

		TypeInto(scene, "oneClickFood", "5");
		TypeInto(scene, "nowKariKari", "30");
		TypeInto(scene, "nekoWeight", "4.5");
		// An empty plate size leaves the plate level unchanged, and after the submit the box is
		// refilled with the current level.
		TypeInto(scene, "plateSize", "");
		TypeInto(scene, "maxKariKari", "500");
		TypeInto(scene, "roundSet", "3");
		TypeInto(scene, "fortuneSpan", "1.5");
		Click(scene, "SubmitForm");

		Assert.Equal(5, GameModel.Instance.Food.OneClickFood);
		Assert.Equal(30UL, GameModel.Instance.Food.NowFood);
		Assert.Equal(4.5f, GameModel.Instance.Food.NekoWeight, 3);
		Assert.Equal(plate, GameModel.Instance.Plate.GetNowLevel());
		Assert.Equal(500UL, GameModel.Instance.Food.FoodLimit);
		Assert.Equal(3, GameModel.Instance.Map.GetRound());
		Assert.Equal(1.5f, GameModel.Instance.User.GetFortuneSpanOurs());
		Assert.Equal("4.500", Get<UIInput>(scene, "nekoWeight").value);
		Assert.Equal(plate.ToString(), Get<UIInput>(scene, "plateSize").value);
		// The saved weight proves that the submit also wrote the save.
		Assert.Equal(4.5f, CustomJsonMapper.ToObject<UserData>(PlayerPrefs.GetString("SaveData")).nekoWeight, 3);
		Assert.Equal(GameModel.Instance.GetText("debug_savedtitle"), DialogTitle(common));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DebugOverlayDrawsMemoryGCAndFpsInADebugBuildOnly()
	{
		var indicator = SceneBuilder.Make<DebugIndicator>();
		// Two frames of 0.02 s each give the 1/0.02 = 50 fps reading.
		EngineHost.Frames(2, 0.02f);
		EngineHost.DrawGUI();

		Assert.Equal(2, EngineHost.Drawn.Count);
		// The overlay draws a box at (10, 10) sized 300x100, then one text holding the memory, GC,
		// allocation and frame-rate lines.
		Assert.StartsWith("Box " + new Rect(10, 10, 300, 100), EngineHost.Drawn[0]);
		string text = EngineHost.Drawn[1];
		Assert.Contains("Mem:", text);
		Assert.Contains("GC:", text);
		Assert.Contains("Mem alloc:", text);
		Assert.Contains("50.0 fps", text);

		// With the debug flag off, nothing is drawn.
		EngineHost.IsDebugBuild = false;
		EngineHost.DrawGUI();
		Assert.Empty(EngineHost.Drawn);
		Assert.Empty(EngineHost.Exceptions);
	}

	internal static Camera BuildCamera<T>(bool orthographic, Action<T> configure = null) where T : Component
	{
		using (EngineHost.Loading())
		{
			var camera = new GameObject("Camera").AddComponent<Camera>();
			camera.orthographic = orthographic;
			T fit = camera.gameObject.AddComponent<T>();
			// The optional configure step runs on the new component inside the loading scope, so
			// its fields are set before the scope closes.
			if (configure != null) configure(fit);
			return camera;
		}
	}

	[Fact]
	public void ATallerScreenWidensTheViewAndPushesHeaderAndFooterToTheEdges()
	{
		// On 1080x1920 the base 640-unit width spans 640*1920/1080 ≈ 1137.8 units of height, and
		// 1137.8/960 ≈ 1.185 is the orthographic size. The header and footer each move 88 units
		// out from ±400, and the viewport stays full.
		Screen.width = 1080; Screen.height = 1920;
		Transform header = new GameObject("Header").transform, footer = new GameObject("Footer").transform;
		header.localPosition = new Vector3(0, 400, 0);
		footer.localPosition = new Vector3(0, -400, 0);
		Camera camera = BuildCamera<CameraController>(true, c => { c.headerObj = new[] { header }; c.footerObj = new[] { footer }; });

		Assert.Equal(1.185f, camera.orthographicSize, 3);
		Assert.Equal(1.6875f, CameraController.Scale, 4);
		Assert.Equal(488f, header.localPosition.y);
		Assert.Equal(-488f, footer.localPosition.y);
		Assert.Equal(new Rect(0, 0, 1, 1), camera.rect);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TouchBurstsAreCappedAndTheirSystemsReused()
	{
		var prefab = new GameObject("Burst").AddComponent<ParticleSystem>();
		prefab.duration = 0.5f;
		EngineHost.MarkAsset(prefab.gameObject);
		TouchParticle touch;
		using (EngineHost.Loading())
		{
			// The UI camera is tagged MainCamera so the touch handler can find it.
			BuildCamera<UICamera>(true).tag = "MainCamera";
			touch = SceneBuilder.Make<TouchParticle>();
			// The handler's cap of 30 becomes each system's maxParticles, while the spawner's cap
			// of 2 limits how many systems exist.
			EngineHost.Set(touch, "MaxParticleNum", 30);
			var spawner = Get<ParticleSpawnar>(touch, "particleSpawnar");
			EngineHost.Set(spawner, "MaxParticleNum", 2);
			EngineHost.Set(spawner, "particleSys_Prefab", new[] { prefab });
		}
		Func<ParticleSystem[]> bursts = () => UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)).Cast<ParticleSystem>().ToArray();
		// A tap starts all touches in one frame and lifts them in the next, so each finger counts
		// once.
		Action<float[]> tap = xs =>
		{
			EngineHost.SetTouches(xs.Select(x => new Touch { fingerId = (int)x, position = new Vector2(x, 100), phase = TouchPhase.Began }).ToArray());
			EngineHost.Frame();
			EngineHost.SetTouches();
			EngineHost.Frame();
		};

		// Three touches against a cap of two give two systems.
		tap(new float[] { 100, 200, 300 });

		ParticleSystem[] made = bursts();
		Assert.Equal(2, made.Length);
		Assert.All(made, p => Assert.True(p.isPlaying));
		Assert.All(made, p => Assert.Equal(30, p.maxParticles));
		// 0.6 s is past the 0.5 s duration, so every burst has ended.
		EngineHost.RunFor(0.6f);
		Assert.DoesNotContain(made, p => p.IsAlive());

		// A later tap creates no new system: the same instances remain and one of them plays
		// again.
		tap(new float[] { 400 });
		Assert.Equal(made.OrderBy(p => p.GetInstanceID()), bursts().OrderBy(p => p.GetInstanceID()));
		Assert.Equal(1, made.Count(p => p.isPlaying));
		Assert.Empty(EngineHost.Exceptions);
	}

	internal static Mesh Quad(float mirror = 1f)
	{
		// A unit square in the z = 0 plane facing +z. A negative mirror flips u, so it runs from 1
		// at x = 0 to 0 at x = 1.
		var v = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
		return new Mesh
		{
			vertices = v,
			uv = v.Select(p => new Vector2(mirror < 0 ? 1 - p.x : p.x, p.y)).ToArray(),
			normals = v.Select(p => new Vector3(0, 0, 1)).ToArray(),
			triangles = new[] { 0, 1, 2, 2, 1, 3 },
		};
	}

	internal static Vector4[] Tangents(string method, Mesh mesh)
	{
		// TangentSolver is found by name in the assembly that holds TextureAtras, and its static
		// method is invoked on the mesh, which then carries the tangents.
		typeof(TextureAtras).Assembly.GetType("TangentSolver").GetMethod(method).Invoke(null, new object[] { mesh });
		return mesh.tangents;
	}

	[Fact]
	public void TangentsOfAFlatQuadRunAlongUAndAtlasUVsMapIntoTheirRectangle()
	{
		foreach (string method in new[] { "Solve", "CalculateMeshTangents" })
			Assert.All(Tangents(method, Quad()), t => Assert.Equal(new Vector4(1, 0, 0, 1), t));

		MeshFilter filter;
		using (EngineHost.Loading())
		{
			filter = new GameObject("Atlas").AddComponent<MeshFilter>();
			filter.mesh = Quad();
			// The atlas rectangle starts at u 0.5 and is half as wide and half as high, so each UV
			// (u, v) becomes (0.5 + 0.5u, 0.5v). For example, the corner (1, 1) maps to (1, 0.5).
			EngineHost.Set(filter.gameObject.AddComponent<TextureAtras>(), "uvRect", new Rect(0.5f, 0, 0.5f, 0.5f));
		}
		EngineHost.Frame();
		Assert.Equal(new[] { new Vector2(0.5f, 0), new Vector2(1, 0), new Vector2(0.5f, 0.5f), new Vector2(1, 0.5f) }, filter.mesh.uv);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TextIsLookedUpFormattedAndSwitchedToTheOtherLanguage()
	{
		GameModel model = GameModel.Instance;
		Assert.Equal("カリカリ", model.GetText("karikari"));
		// Arguments are formatted into the text, so 3 gives +3kg and 2 gives Round 2.
		Assert.Equal("+3kg", model.GetText("kgs", 3));

		// Toggling switches to English, and a second toggle returns to the first language.
		model.ToggleLanguage();
		Assert.Equal("English", model.CurrentLanguage);
		Assert.Equal("kibble", model.GetText("karikari"));
		Assert.Equal("Round 2", model.GetText("round", 2));
		model.ToggleLanguage();
		Assert.Equal("カリカリ", model.GetText("karikari"));
	}

	[Fact]
	public void MainMenuMarksTheCurrentSceneAndTheOthersGoToTheirScene()
	{
		StartWithNewCat();
		EngineHost.LevelName = Constants.KariKari;
		MainMenuButton[] buttons;
		using (EngineHost.Loading())
		{
			var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
			// The button for the loaded scene is scaled to 1.2 and disabled, so pressing it loads
			// nothing. The other button keeps its label text and loads its scene.
			EngineHost.Set(menu, "selectedScale", 1.2f);
			buttons = new[] { Constants.KariKari, Constants.Map }.Select(scene =>
			{
				var button = SceneBuilder.Make<MainMenuButton>(scene, menu.transform);
				button.gameObject.AddComponent<UIButton>();
				button.gameObject.AddComponent<UIButtonScale>();
				SceneBuilder.Child("Label", button.transform).AddComponent<UILabel>();
				button.nextScene = scene;
				button.buttonName = scene + " button";
				return button;
			}).ToArray();
		}
		EngineHost.Frame();

		Assert.Equal(new Vector3(1.2f, 1.2f, 1), buttons[0].transform.localScale);
		Assert.False(buttons[0].GetComponent<UIButton>().enabled);
		Assert.True(buttons[1].GetComponent<UIButton>().enabled);
		Assert.Equal(Constants.Map + " button", buttons[1].GetComponentInChildren<UILabel>().text);
		UICamera.Press(buttons[0].gameObject);
		Assert.False(EngineHost.LevelLoading);
		UICamera.Press(buttons[1].gameObject);
		RunUntilLoaded(Constants.Map);
		Assert.Equal(Constants.Map, Application.loadedLevelName);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void EditorDataResponseFileReachesTheCallbackAndAMissingOneIsReported()
	{
		// Points the resource folder at a temporary one that holds only the current-user response.
		// The finally block restores the folder for later tests.
		string folder = EngineHost.ResourcesFolder, temp = Path.Combine(Application.persistentDataPath, "Resources");
		try
		{
			Directory.CreateDirectory(temp);
			File.WriteAllText(Path.Combine(temp, "People.getcurrent.txt"), "{\"user\":{\"id\":\"7\"}}");
			EngineHost.ResourcesFolder = temp;
			// Clears the last-callback record so the checks below see only this test's calls.
			MobageCallback.LastResponse = MobageCallback.LastCallback = null;
			var editor = new GameObject("Editor").AddComponent<dummydataForIDEEditor>();

			editor.GetCurrentUser("id");
			Assert.Equal("{\"user\":{\"id\":\"7\"}}", MobageCallback.LastResponse);
			Assert.Equal("OnGetUserCompleteSuccess", MobageCallback.LastCallback);
			// No friends file exists, so the load failure is logged and the last callback stays
			// the one from the user request.
			editor.GetFriends("id");
			Assert.Equal("OnGetUserCompleteSuccess", MobageCallback.LastCallback);
			Assert.Equal("Log: Dummytext; fail to load raw data:", EngineHost.Logs.Last());
		}
		finally { EngineHost.ResourcesFolder = folder; }
	}

	[Fact]
	public void UnixTimeIsEpochMillisecondsAndAFailedAssertLogsAndThrows()
	{
		// Reading the clock before and after brackets the result, so it must be milliseconds since
		// the Unix epoch.
		long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		long now = DateUtil.UnixTime();
		Assert.InRange(now, before, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());

		DebugUtils.Assert(true, "fine");
		// A failing assert logs its message as an error and then throws, while a passing one logs
		// nothing.
		Assert.Throws<Exception>(() => DebugUtils.Assert(false, "broken"));
		Assert.Equal(new[] { "Error: broken" }, EngineHost.Logs);
	}
}
