// The scenes and prefabs that the Unity editor would hold, built in code with placeholder art: only the objects,
// children and components that the scripts look up, with every script of src/ placed where it runs in play.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and prefab through Engine.AddScene and Engine.AddPrefab. Nothing is created
/// until the engine runs a registered builder.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Copied into NetworkManager.rankUrl only when the preLoad scene is built. It must therefore
	/// be set before that scene loads, and a later change does not reach a NetworkManager that
	/// already exists.
	/// </summary>
	public static string RankUrl = "http://127.0.0.1:8765/";

	/// <summary>
	/// When preLoad is built, each name becomes one AudioClip in AudioManager.ArrayAudioClip, in
	/// this order. A clip's index in that array is its position here, so inserting a name shifts
	/// every later index.
	/// </summary>
	static readonly string[] Sounds = {
		"A02 Forest Wind A", "S01 Button A", "S02 Start Ring A", "S03 Moving A", "M03 T01 Spring B", "M04 T02 Summer A",
		"M05 T03 Autumn A", "M06 T04 Winter A", "S04 Water Drop A", "S04 Water Drop B", "S04 Water Drop C", "S05 Eat A",
		"S06 Stop A", "S07 End A", "S08 Select B", "S09 Best Line B", "S10 Stamp A" };

	/// <summary>
	/// One atlas is shared by every flag sprite in the rank rows. Its list holds only sprite names,
	/// and "default" is the name each flag starts with.
	/// </summary>
	static readonly UIAtlas Flags = new UIAtlas {
		spriteList = new[] { "default", "cn", "tw", "hk", "us", "gb", "jp" }.Select(n => new UISpriteData { name = n }).ToList() };

	// ---- helpers: an object with its components in one line ----
	static GameObject GO(GameObject parent, string name, params Type[] types)
	{
		// With a null parent the object stays a scene root. Components are added after its
		// Transform, in the order given.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParentLocal(parent.transform);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	static void SetParentLocal(this Transform t, Transform parent)
	{
		// Setting the parent alone keeps the world position. The next two lines reset local
		// position and scale so the child sits at its parent's origin at unit scale; rotation is
		// left as it was.
		t.parent = parent;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
	}

	static GameObject At(this GameObject go, float x, float y)
	{
		// z is always set to 0, so this overrides any depth. The object is returned so calls can
		// chain, as Tag, Off and the box helpers also allow.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Tag(this GameObject go, string tag) { go.tag = tag; return go; }
	static GameObject Off(this GameObject go) { go.SetActive(false); return go; }
	static T C<T>(this GameObject go) where T : class { return go.GetComponent<T>(); }

	/// <summary>
	/// Box2D defaults to a trigger while Box3D defaults to a solid collider, so calls that omit the
	/// flag get opposite kinds.
	/// </summary>
	static GameObject Box2D(this GameObject go, float w, float h, bool trigger = true)
	{
		BoxCollider2D b = go.AddComponent<BoxCollider2D>();
		b.size = new Vector2(w, h);
		b.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// Depth is always 1. Passing on as false leaves the collider disabled from the start.
	/// </summary>
	static GameObject Box3D(this GameObject go, float w, float h, bool trigger = false, bool on = true)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, 1);
		b.isTrigger = trigger;
		b.enabled = on;
		return go;
	}

	static GameObject Label(GameObject parent, string name, string text = "")
	{
		GameObject go = GO(parent, name, typeof(UILabel));
		go.C<UILabel>().text = text;
		return go;
	}

	static GameObject Sprite(GameObject parent, string name, string sprite = "")
	{
		GameObject go = GO(parent, name, typeof(UISprite));
		go.C<UISprite>().spriteName = sprite;
		return go;
	}

	/// <summary>A button whose On Click list names the handler, as the prefab's inspector would.</summary>
	static GameObject Button(GameObject parent, string name, EventDelegate.Callback onClick, string sprite = "")
	{
		// Every button is a sprite with a solid 100 by 50 box collider, the same size whatever its
		// sprite.
		GameObject go = Sprite(parent, name, sprite).Box3D(100, 50);
		// The handler stays bound to the instance it was taken from. When a prefab holding this
		// button is cloned, the engine's Clone rebuilds List<EventDelegate> fields so they target
		// the matching script in the copy.
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
		return go;
	}

	static GameObject UiCamera()
	{
		// Returns the camera, not the "UI Root" above it, so every UI object a caller adds becomes
		// a child of the camera.
		GameObject cam = GO(GO(null, "UI Root"), "Camera", typeof(Camera), typeof(UICamera));
		// An orthographic size is half the view height, so 960 shows 1920 units top to bottom.
		// That matches the 1080 by 1920 boxes below and covers UI placed up to y 880.
		cam.C<Camera>().orthographicSize = 960;
		return cam;
	}

	static void PurchaseSituation(GameObject parent)
	{
		GameObject ps = GO(parent, "UIPurchaseSituation", typeof(UIPurchaseSituation));
		// Each object is named after its own sprite. All four start inactive, so none shows until
		// a script turns one on.
		foreach (string n in new[] { "Bg", "buying_now", "buy_Succes", "buy_Failed" }) Sprite(ps, n, n).Off();
		// Exit is taken from this panel's own UIPurchaseSituation, so each copy of the panel
		// closes itself.
		Button(ps, "btnExit", ps.C<UIPurchaseSituation>().Exit);
	}

	// ---- scenes, in build order ----
	public static void Register()
	{
		// Scenes keep this registration order, so by number Start is 0, preLoad 1, LoadScene 2,
		// MainScene 3 and test 4. Each builder runs inside the engine's BeginBuild and EndBuild,
		// so no Awake runs until the whole scene, with every field set here, exists.
		Engine.AddScene("Start", () => GO(null, "LanguageInit", typeof(LanguageInit), typeof(GetGPS)));

		Engine.AddScene("preLoad", () =>
		{
			GameObject progress = GO(UiCamera(), "progress");
			GO(progress, "fg", typeof(UITexture));
			Label(progress, "labelLoadData");
			GO(null, "InitData", typeof(InitData)).Box3D(1080, 1920);
			GO(null, "Main", typeof(Main), typeof(FaceBookSDK), typeof(Shop), typeof(TalkingDataSDK));
			GameObject audio = GO(null, "AudioManager", typeof(AudioManager));
			foreach (string n in new[] { "BgMusic", "AudioLandscape", "AudioEffect_Common", "AudioWaterWave", "AudioStamp", "AudioMove" })
				GO(audio, n, typeof(AudioSource));
			// Filled before the scene's build ends, so the clips are already in place when
			// AudioManager's Awake runs.
			audio.C<AudioManager>().ArrayAudioClip = Sounds.Select(s => new AudioClip(s)).ToArray();
			GO(null, "NetworkManager", typeof(NetworkManager)).C<NetworkManager>().rankUrl = RankUrl;
		});

		Engine.AddScene("LoadScene", () =>
		{
			GameObject progress = GO(UiCamera(), "progress");
			GO(progress, "Fg", typeof(UITexture));
			Label(progress, "labelLoadScene");
			GO(null, "LoadingScene", typeof(LoadingScene)).Box3D(1080, 1920);
		});

		Engine.AddScene("MainScene", MainScene);

		Engine.AddScene("test", () =>
		{
			GO(null, "_test", typeof(_test), typeof(GetGPS));
			SceneFadeInOut fade = GO(null, "SceneFadeInOut", typeof(Image), typeof(SceneFadeInOut)).C<SceneFadeInOut>();
			fade.GetComponent<Image>().color = Color.black;
			// Each button is a child of the fade object and is named after its handler's method,
			// so the first is "OnScreenClick".
			foreach (EventDelegate.Callback h in new EventDelegate.Callback[] { fade.OnScreenClick, fade.OnBackToMainMenuClick, fade.BackToMainMenu, fade.FadeSceneOutAndReloadScene, fade.MonkeyKingBorn })
				Button(fade.gameObject, h.Method.Name, h);
		});

		// Only registers prefab builders; no prefab object is made until its path is first loaded.
		Prefabs();
	}

	static void MainScene()
	{
		// The role start point sits 6 units below the origin. It is handed to UIManager before any
		// Awake in the scene.
		GameObject start = GO(null, "RoleStartPos").At(0, -6);
		GameObject manager = GO(null, "UIManager", typeof(UIManager));
		UIManager uiManager = manager.C<UIManager>();
		uiManager.RoleStartPos = start.transform;

		// Tagged MainCamera and placed 10 units in front of the z 0 plane, where At puts
		// everything.
		GameObject cam = GO(null, "Main Camera", typeof(Camera), typeof(CameraFollow)).Tag("MainCamera");
		cam.transform.position = new Vector3(0, 0, -10);
		// A half height of 9.6 gives a view 19.2 units high, the height of the 10.8 by 19.2
		// background lotus boxes.
		cam.C<Camera>().orthographicSize = 9.6f;
		CameraFollow follow = cam.C<CameraFollow>();
		// Both edges are camera children, so they move with it. Each is a 1 by 40 trigger tagged
		// ScreenEdge, taller than the 19.2 unit view.
		follow.leftScreenEdge = GO(cam, "leftScreenEdge").Tag("ScreenEdge").Box2D(1, 40);
		follow.rightScreenEdge = GO(cam, "rightScreenEdge").Tag("ScreenEdge").Box2D(1, 40);
		GO(cam, "bgRain", typeof(SpriteRenderer));

		GameObject parallax = GO(null, "ParallaxCamera", typeof(ParallaxScroll));
		parallax.C<ParallaxScroll>().background = GO(parallax, "background", typeof(Renderer)).C<Renderer>();
		parallax.C<ParallaxScroll>().foreground = GO(parallax, "foreground", typeof(Renderer)).C<Renderer>();

		GameObject ui = UiCamera();
		Button(GO(ui, "PanelAchievement"), "btnReturn", uiManager.OnAchievementPanelReturn);
		// "bestStamp" is made a child of the distance label, which sits at (0, 800).
		Sprite(Label(ui, "labelDistance", "0").At(0, 800), "bestStamp", "stamp");
		Label(ui, "labelBestDistance").At(0, 600);
		Label(ui, "ephemeraCount").At(400, 880);
		Label(GO(ui, "score"), "newRecord");
		GameObject fade = GO(ui, "FadeScene", typeof(UITexture), typeof(TweenAlpha));
		// The fade texture starts fully transparent and its tween starts disabled.
		fade.C<UITexture>().alpha = 0;
		TweenAlpha tween = fade.C<TweenAlpha>();
		tween.enabled = false;
		tween.eventReceiver = manager;
		// callWhenFinished holds a method name as text, so renaming CanRestartGame on UIManager is
		// not caught at compile time.
		tween.callWhenFinished = "CanRestartGame";
		// The resume button is a child of the pause panel sprite.
		Button(Sprite(ui, "PanelPause", "pause_bg"), "btnResume", uiManager.OnResume);
		Button(ui, "PauseButton", uiManager.OnPause, "pause").At(-450, 880);

		// A scene root, not under the UI camera.
		GameObject show = GO(null, "NextSceneShow", typeof(UISprite), typeof(UINextSceneShow));
		GO(show, "label", typeof(UILabel), typeof(tweenMove));

		GameObject env = GO(null, "environment");
		// The head group's 12 by 20 trigger is twice as high as a normal 10 unit group. Its guide
		// triggers sit 4 units apart, at y -3 and 1, and its mayfly sits at (1.5, -4.5).
		GameObject head = GO(env, "LotusGroupHead04").Box2D(12, 20);
		GO(head, "GuideRightTrigger").At(0, -3).Box2D(12, 0.5f);
		GO(head, "GuideLeftTrigger").At(0, 1).Box2D(12, 0.5f);
		GO(head, "ephemera", typeof(SpriteRenderer)).At(1.5f, -4.5f).Box2D(0.8f, 0.8f);
		GO(env, "BgLotus00", typeof(SpriteRenderer)).Box2D(10.8f, 19.2f);
	}

	// ---- prefabs under the Resources paths the scripts load ----
	static void Prefabs()
	{
		// Four paths share one builder, so roles 0 to 3 are identical templates. Builders run in
		// the engine's template mode when a path is first loaded, so their objects never become
		// live scene objects.
		for (int id = 0; id <= 3; id++) Engine.AddPrefab("Role/" + id, Role);

		Engine.AddPrefab("Effect/OnClickWaterWave", () => GO(null, "OnClickWaterWave", typeof(SpriteRenderer), typeof(WaterWave)));
		Engine.AddPrefab("Effect/getEphemeraEffect", () =>
		{
			GameObject e = GO(null, "getEphemeraEffect", typeof(SpriteRenderer), typeof(scoreEffect));
			// The destination point is a child 2 units above the effect, so it moves with the
			// effect object.
			e.C<scoreEffect>().DestPos = GO(e, "dest").At(0, 2).transform;
			return e;
		});
		Engine.AddPrefab("Effect/BestDisLine", () =>
		{
			GameObject line = GO(null, "BestDisLine", typeof(BestDisLine)).Box2D(12, 0.2f);
			line.C<BestDisLine>().spriteBestDis = GO(line, "spriteBestDis", typeof(SpriteRenderer));
			return line;
		});
		Engine.AddPrefab("Effect/BestLineDisapear", () => GO(null, "BestLineDisapear", typeof(SpriteRenderer)));
		Engine.AddPrefab("Effect/Gas", () =>
		{
			GameObject gas = GO(null, "Gas", typeof(SpriteRenderer), typeof(GasAni));
			gas.C<GasAni>().ScaleToBiggerVec = new Vector3(1, 1, 1);
			gas.C<GasAni>().ScaleToFullVec = new Vector3(1.5f, 1.5f, 1);
			return gas;
		});
		Engine.AddPrefab("Effect/Rain", () => GO(null, "Rain", typeof(SpriteRenderer)));

		Engine.AddPrefab("UI/PanelRightGuide", () =>
		{
			GameObject panel = GO(null, "PanelRightGuide", typeof(RightGuideAni));
			panel.C<RightGuideAni>().unpressedFiggerObj = GO(panel, "unpressed", typeof(UITexture));
			panel.C<RightGuideAni>().pressedFiggerObj = GO(panel, "pressed", typeof(UITexture));
			GameObject left = GO(panel, "LeftGuide", typeof(LeftGuideAni));
			left.C<LeftGuideAni>().unpressedFiggerObj = GO(left, "unpressed", typeof(UITexture));
			left.C<LeftGuideAni>().pressedFiggerObj = GO(left, "pressed", typeof(UITexture));
			return panel;
		});

		Engine.AddPrefab("UI/PanelRevive", () =>
		{
			GameObject panel = GO(null, "PanelRevive", typeof(UIRevive));
			GameObject rank = GO(panel, "rank");
			GO(GO(rank, "rankList"), "Grid", typeof(UIGrid));
			Label(GO(rank, "tip"), "m");
			Sprite(GO(panel, "progress"), "fg", "progress");
			Label(GO(panel, "ephemera"), "count");
			Button(panel, "btnRevive", panel.C<UIRevive>().OnBtnReviveClick);
			return panel;
		});

		Engine.AddPrefab("UI/rankItem", () => RankRow("rankItem", "rank_bg"));
		Engine.AddPrefab("UI/myRank", () => RankRow("myRank", "myRank_bg"));

		Engine.AddPrefab("UI/UIRank", () =>
		{
			GameObject panel = GO(null, "UIRank", typeof(UIRank));
			UIRank rank = panel.C<UIRank>();
			Label(panel, "labelRequstRank");
			Button(panel, "btnReturn", rank.OnClickReturn);
			GameObject input = GO(panel, "input", typeof(UITexture), typeof(UIInput));
			input.C<UIInput>().label = Label(input, "labelInput").C<UILabel>();
			Button(input, "btnOK", rank.OnClickInputOK);
			Button(input, "btnCancel", rank.OnClickInputCancel);
			Sprite(input, "spriteName", "name");
			GO(GO(panel, "rankList"), "Grid", typeof(UIGrid), typeof(UICenterOnChild));
			return panel;
		});

		Engine.AddPrefab("UI/UIShop", () =>
		{
			UIShop s = GO(null, "UIShop", typeof(UIShop)).C<UIShop>();
			GameObject shop = s.gameObject, unlock = GO(shop, "Bu_UnlockBg");
			// The unlock button sits inside the "Bu_UnlockBg" container and holds the gas texture
			// as its child.
			GameObject scene = Button(unlock, "Bu_UnlockScene", s.BtnUnlockScene, "unlock");
			GameObject gas = GO(scene, "gas", typeof(UITexture), typeof(GasUnlock));
			gas.C<GasUnlock>().ScaleToBiggerVec = new Vector3(1, 1, 1);
			gas.C<GasUnlock>().ScaleToFullVec = new Vector3(1.5f, 1.5f, 1);
			Sprite(unlock, "Bu_lock", "lock");
			foreach (EventDelegate.Callback buy in new EventDelegate.Callback[] { s.BtnBuy200Points, s.BtnBuy440Points, s.BtnBuy1200Points, s.BtnBuy2600Points, s.BtnBuy7000Points, s.BtnBuy30000Points })
				Button(shop, buy.Method.Name.Replace("Btn", "Bu_").Replace("Points", ""), buy);
			Button(shop, "btnExit", s.BtnExit);
			PurchaseSituation(shop);
			return shop;
		});

		Engine.AddPrefab("UI/UIMainMenu", MainMenu);

		// Lotus groups: six or more a season (ObjectPool takes one out for six groups), plus the heads and tails.
		string[] seasons = { "spring/easy", "spring/hard", "summer", "autumn", "winter" };
		LotusGroupState[] states = { LotusGroupState.SpringEasy, LotusGroupState.SpringHard, LotusGroupState.Summer, LotusGroupState.Autumn, LotusGroupState.Winter };
		for (int s = 0; s < seasons.Length; s++)
			for (int i = 1; i <= 6; i++)
			{
				// i.ToString("00") gives "LotusGroup01" to "LotusGroup06", making paths such as
				// "LotusGroup/spring/easy/LotusGroup01".
				string name = "LotusGroup" + i.ToString("00");
				LotusGroupState state = states[s];
				// name and state are copied per iteration because a C# for loop shares one
				// variable across iterations. Capturing s directly would leave every builder
				// reading s as 5, past the end of states.
				Engine.AddPrefab("LotusGroup/" + seasons[s] + "/" + name, () => LotusGroup(name, state, null));
			}
		// Only heads get a season, so only they get an EnterSeason trigger; heads and tails both
		// carry state None. The summer, autumn and winter heads share the object name LotusGroup00
		// and differ only by path and season.
		Engine.AddPrefab("LotusGroup/springHead/LotusGroupHead01", () => LotusGroup("LotusGroupHead01", LotusGroupState.None, FourSeasonsState.Spring));
		Engine.AddPrefab("LotusGroup/springTail/LotusGroupTail01", () => LotusGroup("LotusGroupTail01", LotusGroupState.None, null));
		Engine.AddPrefab("LotusGroup/summerHead/LotusGroup00", () => LotusGroup("LotusGroup00", LotusGroupState.None, FourSeasonsState.Summer));
		Engine.AddPrefab("LotusGroup/summerTail/LotusGroup22", () => LotusGroup("LotusGroup22", LotusGroupState.None, null));
		Engine.AddPrefab("LotusGroup/autumnHead/LotusGroup00", () => LotusGroup("LotusGroup00", LotusGroupState.None, FourSeasonsState.Autumn));
		Engine.AddPrefab("LotusGroup/autumnTail/LotusGroup20", () => LotusGroup("LotusGroup20", LotusGroupState.None, null));
		Engine.AddPrefab("LotusGroup/winterHead/LotusGroup00", () => LotusGroup("LotusGroup00", LotusGroupState.None, FourSeasonsState.Winter));
		Engine.AddPrefab("LotusGroup/winterTail/LotusGroup20", () => LotusGroup("LotusGroup20", LotusGroupState.None, null));

		for (int i = 1; i <= 3; i++)
		{
			// name is copied per iteration, as above, giving BgLotus01 to BgLotus03. Each is 10.8
			// by 19.2, like the scene's BgLotus00.
			string name = "BgLotus" + i.ToString("00");
			Engine.AddPrefab("BackgroundLotus/" + name, () => GO(null, name, typeof(SpriteRenderer)).Box2D(10.8f, 19.2f));
		}
	}

	static GameObject Role()
	{
		// The role has a 0.6 by 1 trigger box. headDir sits one unit above its centre, and
		// leftPoint and rightPoint sit at x -0.3 and 0.3, the box's side edges.
		GameObject role = GO(null, "Role", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PolliwogController), typeof(Generator)).Tag("role").Box2D(0.6f, 1f);
		role.C<PolliwogController>().headDir = GO(role, "headDir").At(0, 1).transform;
		GO(role, "leftPoint").At(-0.3f, 0);
		GO(role, "rightPoint").At(0.3f, 0);
		Generator generator = role.C<Generator>();
		// Both lists start empty rather than null.
		generator.objectsList = new List<GameObject>();
		generator.bgLotusList = new List<GameObject>();
		// This runs only when a role prefab is first built, after Prefabs has registered every
		// path, so Effect/OnClickWaterWave is already known. The array holds just that one prefab.
		generator.ArrWaterWave = new[] { (GameObject)Resources.Load("Effect/OnClickWaterWave") };
		return role;
	}

	static GameObject RankRow(string name, string sprite)
	{
		GameObject row = Sprite(null, name, sprite);
		row.C<UISprite>().height = 80;
		Label(row, "rank");
		Label(row, "nickName");
		Label(row, "bestScore");
		// Every flag starts at "default" and uses the shared Flags atlas.
		Sprite(GO(row, "country"), "flag", "default").C<UISprite>().atlas = Flags;
		return row;
	}

	/// <summary>A group 10 high: leaves at both sides, a mayfly in the middle, and for a season head its trigger.</summary>
	static GameObject LotusGroup(string name, LotusGroupState state, FourSeasonsState? season)
	{
		GameObject group = GO(null, name, typeof(ObjectProp), typeof(LotusGroupFloating)).Box2D(12, 10);
		// Height 10 matches the height of the group's 12 by 10 trigger.
		group.C<ObjectProp>().Height = 10;
		group.C<ObjectProp>().lotusGroupState = state;
		// Leaves alternate sides, 4.8 units from the middle: left at y -2.5, right at 0, left at
		// 2.5. Each is a 1.2 trigger tagged "Lotus".
		foreach (float[] p in new[] { new[] { -4.8f, -2.5f }, new[] { 4.8f, 0f }, new[] { -4.8f, 2.5f } })
			GO(group, "Lotus", typeof(SpriteRenderer)).Tag("Lotus").At(p[0], p[1]).Box2D(1.2f, 1.2f);
		GameObject fly = GO(group, "ephemera", typeof(SpriteRenderer), typeof(SpriteAni)).Box2D(0.8f, 0.8f);
		fly.C<SpriteAni>().ScaleToSmallerVec = new Vector3(0.8f, 0.8f, 1);
		fly.C<SpriteAni>().ScaleToBiggerVec = Vector3.one;
		// The season trigger sits at y -4, one unit above the group's bottom edge at -5, and spans
		// its full 12 unit width.
		if (season.HasValue) GO(group, "EnterSeason", typeof(EnterSeason)).At(0, -4).Box2D(12, 0.5f).C<EnterSeason>().Season = season.Value;
		return group;
	}

	static GameObject MainMenu()
	{
		GameObject menu = GO(null, "UIMainMenu", typeof(UIWidget), typeof(UIMainMenu));
		UIMainMenu script = menu.C<UIMainMenu>();
		script.StartObj = Button(menu, "Btn_Start", script.OnClickStart, "start").At(0, -300);
		// The flower and shop buttons are textures with UIButton added directly, so their
		// colliders come only from Box3D.
		script.FlowerObj = GO(menu, "Btn_FlowerScene", typeof(UITexture), typeof(UIButton)).At(-300, -300).Box3D(100, 50);
		GO(script.FlowerObj, "GasGenerater", typeof(GasGenerater));
		script.OpenShopSceneObj = GO(menu, "Btn_OpenShopScene", typeof(UITexture), typeof(UIButton), typeof(TweenPosition)).At(300, -300).Box3D(100, 50);
		script.OpenShopSceneObj.C<TweenPosition>().enabled = false;
		// Wired by hand because this object is not made by Button, the helper that fills onClick.
		script.OpenShopSceneObj.C<UIButton>().onClick.Add(new EventDelegate(script.OpenShopScene));
		Button(menu, "music", script.OnClickMusicSet, "music_on").At(450, 880);
		Button(menu, "achievement", script.OnClickAchievement).At(-450, 700);
		Button(menu, "roleShow", script.OnClickRoleShow).At(0, 150);
		Sprite(menu, "Bg", "menu_bg");

		GameObject list = GO(menu, "menuList");
		GameObject content = GO(GO(list, "Scroll View"), "wrapContent");
		string[] items = { "rank", "thumbUp", "share" };
		EventDelegate.Callback[] handlers = { script.OnClickRank, script.OnClickThumbUp, script.OnClickShare };
		for (int i = 0; i < items.Length; i++)
		{
			// Item y is 150 - 150 * i, giving 150, 0 and -150. Each item starts at half scale with
			// alpha 0.6.
			GameObject item = GO(content, items[i], typeof(UITexture)).Tag("menu").At(0, 150 - 150 * i).Box3D(200, 100);
			item.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			item.C<UITexture>().alpha = 0.6f;
			GameObject btn = Button(item, "btn", handlers[i]);
			// The inner button's collider starts disabled, so only the item's own 200 by 100 box
			// is active. Its sprite key is the item name plus "Btn", such as "rankBtn".
			btn.C<BoxCollider>().enabled = false;
			btn.AddComponent<SpriteLanguageControll>().SpriteNameKey = items[i] + "Btn";
		}
		// The only trigger in the list. The engine's 3D check needs just one trigger in a pair to
		// report contact with the item boxes.
		GO(list, "menuTrigger", typeof(MenuTrigger)).Box3D(200, 60, true);

		GameObject roles = GO(menu, "roleList").At(0, 300);
		// A 100 by 100 trigger at the role list origin; its owned and getRole sprites start
		// hidden.
		GameObject selector = GO(roles, "roleSelector", typeof(RoleShowTrigger)).Box3D(100, 100, true);
		selector.C<RoleShowTrigger>().spriteOwned = Sprite(selector, "owned").Off().C<UISprite>();
		selector.C<RoleShowTrigger>().spriteGetRole = Sprite(selector, "getRole").Off().C<UISprite>();
		GameObject grid = GO(GO(roles, "Scroll View"), "Grid", typeof(UICenterOnChild));
		for (int id = 1; id <= 3; id++)
		{
			// Entries are named "1" to "3", sit at x 200, 400 and 600 and are tagged "role". Entry
			// 1 becomes defaultRole.
			GameObject role = Sprite(grid, id.ToString(), "role" + id).Tag("role").At(200 * id, 0).Box3D(80, 80);
			role.AddComponent<UICenterOnClick>();
			Label(role, "price");
			if (id == 1) script.defaultRole = role;
		}

		GameObject gift = GO(menu, "UIGiftBagForScene", typeof(UIGiftBagForScene));
		UIGiftBagForScene bag = gift.C<UIGiftBagForScene>();
		bag.btnExit = Button(gift, "btnExit", bag.BtnExit).C<UIButton>();
		bag.btnUnlock = Button(gift, "btnUnlock", bag.BtnUnlock).C<UIButton>();
		// The gift bag gets its own purchase situation panel, as the shop does.
		PurchaseSituation(gift);
		return menu;
	}
}
