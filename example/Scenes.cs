/*
 * Builds the game's two scenes in code and starts the game in them. Register gives the engine one
 * builder method per scene name, and Launch loads the start scene, then advances frames until the
 * engine's current scene is no longer Start. Each builder makes objects through Obj and adds
 * colliders through Box and Circle. It then fills the public fields of the game's components with
 * the objects it made, so each component holds its parts in fields. Prefabs come from
 * Engine.Prefab, and what it returns is what fields such as starObject and settingLayer receive.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code the scenes that the engine would load, "Start" and "MainGame",
/// with the prefabs that their fields name. Art is blank: named sprites, no pictures.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Used both to register the start builder and by Launch to tell when the start scene has been
	/// left, so the two checks always name the same scene.
	/// </summary>
	public const string StartScene = "Start";

	/// <summary>
	/// Program calls this before Launch. BuildMainGame is registered under "MainGame", but Launch
	/// only waits for the scene to change and does not check for this name.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(StartScene, BuildStart);
		Engine.RegisterScene("MainGame", BuildMainGame);
	}

	/// <summary>Plays the start scene until it has loaded the next one, then that one's first two frames.</summary>
	public static void Launch()
	{
		Engine.LoadScene(StartScene);
		// The loop runs at most 600 frames, which is ten seconds at the 60 frames a second that
		// Player.Wait counts. It stops early once Engine.scene differs from Start, and if the
		// scene never changes, Launch goes on after the cap.
		for (int i = 0; i < 600 && Engine.scene == StartScene; i++) Engine.Frame();
		// These two frames run after the scene change, so the new scene has run its first frames
		// before Program reads the first script line.
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are taken relative to the parent; for a
	/// root object they are its world position. Without a sprite name the object gets no
	/// SpriteRenderer, and Show then leaves the sprite part out of its line.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string sprite = null)
	{
		var o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, 0);
		if (sprite != null) o.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
		return o;
	}

	/// <summary>
	/// The box collider is added before T, so that T's Awake can already find it with GetComponent,
	/// as Button's Awake does. The method returns T; callers that need the collider get it from the
	/// object, as BuildCharacter and BuildSettingLayer do.
	/// </summary>
	static T Box<T>(GameObject o, float width, float height) where T : Component, new()
	{
		o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return o.AddComponent<T>();
	}

	/// <summary>
	/// Each circle sits on a child object of its own, so one parent can hold several circles at
	/// separate positions, like the character's ears, hands, feet, belly and face.
	/// </summary>
	static CircleCollider2D Circle(GameObject parent, string name, float x, float y, float radius)
	{
		var c = Obj(name, parent, x, y).AddComponent<CircleCollider2D>();
		c.radius = radius;
		return c;
	}

	/// <summary>
	/// TextMesh is added before NumberBar because NumberBar's Awake looks it up once and writes
	/// every value to it.
	/// </summary>
	static NumberBar Bar(string name, float x, float y)
	{
		var o = Obj(name, null, x, y);
		o.AddComponent<TextMesh>();
		return o.AddComponent<NumberBar>();
	}

	/// <summary>
	/// Each button gets a 0.8 by 0.8 box and a sprite with the button's own name. Layer and order
	/// are set right after creation, before the Button's Start registers with them.
	/// </summary>
	static T Btn<T>(string name, GameObject parent, float x, float y, TouchLayer layer, int order) where T : Button, new()
	{
		var b = Box<T>(Obj(name, parent, x, y, name), 0.8f, 0.8f);
		b.touchLayer = layer;
		b.inTouchLayerOrder = order;
		return b;
	}

	/// <summary>
	/// Uses the same 0.8 box and named sprite as Btn, but sets no layer or order.
	/// </summary>
	static T Simple<T>(string name, GameObject parent, float x, float y) where T : SimpleButton, new()
	{
		return Box<T>(Obj(name, parent, x, y, name), 0.8f, 0.8f);
	}

	/// <summary>
	/// The Start and End children sit halfLength on either side of the centre: along y when
	/// vertical, along x otherwise. The track is therefore 2 × halfLength long. For example,
	/// halfLength 2.5 and vertical give Start at (0, −2.5) and End at (0, 2.5) relative to o. The
	/// handle begins at the centre with its own 0.6 box collider.
	/// </summary>
	static T Slider<T>(string name, GameObject parent, float x, float y, float halfLength, bool vertical, TouchLayer layer, int order) where T : SliderBar, new()
	{
		var o = Obj(name, parent, x, y);
		var start = Obj(name + "Start", o, vertical ? 0 : -halfLength, vertical ? -halfLength : 0);
		var end = Obj(name + "End", o, vertical ? 0 : halfLength, vertical ? halfLength : 0);
		var holder = Obj(name + "Handle", o, 0, 0, name + "Handle");
		holder.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		var s = o.AddComponent<T>();
		s.pointStart = start.transform;
		s.pointEnd = end.transform;
		s.holder = holder;
		s.type = vertical ? SliderBar.SliderBarType.Vertical : SliderBar.SliderBarType.Horizontal;
		s.touchLayer = layer;
		s.inTouchLayerOrder = order;
		return s;
	}

	/// <summary>
	/// Makes a root object at the origin with a sprite of its own name and returns what
	/// Engine.Prefab gives back for it.
	/// </summary>
	static GameObject Prefab(string name)
	{
		return Engine.Prefab(Obj(name, null, 0, 0, name));
	}

	/// <summary>
	/// Both scenes call this. The MainCamera tag is what Camera.main looks up, and
	/// CameraManager.RightTopPoint relies on Camera.main.
	/// </summary>
	static void Camera()
	{
		var camera = Obj("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraManager>();
	}

	static void BuildStart()
	{
		Camera();
		var loading = Obj("Loading");
		// The start scene holds only the camera and the loader. The loader's slider is a bare
		// Slider on a child 3 units below it.
		loading.AddComponent<StartSceneManager>().slider = Obj("LoadingBar", loading, 0, -3).AddComponent<Slider>();
	}

	static void BuildMainGame()
	{
		Camera();
		var managers = Obj("Managers");
		managers.AddComponent<AudioSource>();
		managers.AddComponent<TouchEventManager>();
		managers.AddComponent<SimpleAudioManager>();
		managers.AddComponent<GameDataManager>();
		managers.AddComponent<LanguageManager>();
		managers.AddComponent<GameCenterManager>();
		managers.AddComponent<RecordManager>();

		// The star, greeting and lock-help prefabs are made once here and handed to both the
		// character and the bird, so both hold the same objects.
		var star = Prefab("Stars");
		star.AddComponent<StarsDrop>();
		var happyNewYear = Prefab("HappyNewYear");
		var lockHelpText = Prefab("LockHelpText");

		// BackGroundManager sits on the Background sprite's object and uses that object's own
		// renderer. The platform renderer is on a separate object 3.5 units lower.
		var background = Obj("Background", null, 0, 0, "Background").AddComponent<BackGroundManager>();
		background.background = background.GetComponent<SpriteRenderer>();
		background.platform = Obj("Platform", null, 0, -3.5f, "Platform").GetComponent<SpriteRenderer>();

		var character = BuildCharacter(star, happyNewYear, lockHelpText);
		BuildYellowBird(star, happyNewYear, lockHelpText);
		var prompt = Obj("RecordingPrompt", null, 1.6f, 2.6f, "PromptNormal").AddComponent<RecordingPrompt>();
		// The normal sprite is the one Obj put on the prompt, so ShowNormal restores exactly what
		// the prompt showed at first.
		prompt.normalSprite = prompt.GetComponent<SpriteRenderer>().sprite;
		prompt.recordingSprite = new Sprite { name = "PromptRecording" };

		// Each bar is a NumberBar on a TextMesh. The component added beside it gets that same
		// NumberBar as its number, so whatever value the component sets is what the TextMesh
		// shows. The four counters stack 0.7 apart down the left, at y 4.3, 3.6, 2.9 and 2.2.
		var score = Bar("Score", -5.5f, 4.3f);
		score.gameObject.AddComponent<ScoreManager>().number = score;
		var combo = Bar("Combo", -5.5f, 3.6f);
		combo.gameObject.AddComponent<SequenceBar>().number = combo;
		var gifts = Bar("Gifts", -5.5f, 2.9f);
		var giftBar = gifts.gameObject.AddComponent<ShowGiftBar>();
		giftBar.number = gifts;
		giftBar.giftObject = Prefab("Gift");
		var maxCombo = Bar("MaxCombo", -5.5f, 2.2f);
		maxCombo.gameObject.AddComponent<MaxComboManager>().number = maxCombo;
		var tempo = Bar("Tempo", -4.3f, -4.3f);
		tempo.gameObject.AddComponent<ClapBar>().number = tempo;

		var net = Obj("Net", null, -5.5f, -1, "Net").AddComponent<NetManager>();
		// The spider is a vertical slider 5 units long, centred on the net, on the Net touch
		// layer. With NetManager's minClap 40 and maxClap 200, a value of 0.25 stands for 40 +
		// 0.25 × 160 = 80 claps a minute.
		net.spider = Slider<SpiderSliderBar>("Spider", net.gameObject, 0, 0, 2.5f, true, TouchLayer.Net, 0);
		net.spider.startValue = 0.25f;

		BuildTopRight();
		Obj("Test").AddComponent<Test>().o = character;
	}

	/// <summary>The character's clips: the lengths of CharacterManager._init and the events its methods wait for.</summary>
	static void CharacterClips(Animator animator)
	{
		// Each length is a base time plus or minus gap or 0.6 × gap. For example, TripeMotion
		// lasts 2.167 + 0.0133 ≈ 2.180 s, and its _onTripeAnimationEnd fires at that same time,
		// together with _onAnimationEnd.
		const float gap = 1.0f / 75;
		// Idle is the only clip here marked as looping; Looping adds each motion with loop set to
		// false.
		animator.AddClip("Idle", 2.0f, true);
		Looping(animator, "TripeMotion", 2.167f + gap, (2.167f + gap, "_onTripeAnimationEnd"));
		Looping(animator, "RightEarMotion", 0.9f + gap * 0.6f);
		Looping(animator, "LeftEarMotion", 0.967f + gap * 0.6f);
		Looping(animator, "RightHandMotion", 1.28f + gap);
		Looping(animator, "LeftHandMotion", 0.767f + gap * 0.6f);
		Looping(animator, "RightFootMotion", 0.917f - gap);
		Looping(animator, "LeftFootMotion", 0.967f + gap);
		// DanceMotion gets two events besides its start and end: the sound at 0 s and _onPerDance
		// at 0.3 s. Its 0.6335 s clip therefore carries four events.
		Looping(animator, "DanceMotion", 0.6335f, (0, "_onDanceSoundPlay"), (0.3f, "_onPerDance"));
		animator.AddClip("StopMotion", 0.433f + gap, false);
		animator.AddClip("ListenMotion", 0.433f + gap, false);
		animator.AddClip("RightFootMotion2", 2f - gap, false);
		animator.AddClip("ClapHandMotion", 1.55f + gap, false);
	}

	/// <summary>A motion that loops on a double tap: _onAnimationStart at its start, _onAnimationEnd at its end.</summary>
	static void Looping(Animator animator, string state, float length, params (float, string)[] events)
	{
		// _onAnimationStart at 0 comes first, the extra events follow in the order given, and
		// _onAnimationEnd at length comes last. For DanceMotion this gives (0, _onAnimationStart),
		// (0, _onDanceSoundPlay), (0.3, _onPerDance), (0.6335, _onAnimationEnd).
		var all = new System.Collections.Generic.List<(float, string)> { (0, "_onAnimationStart") };
		all.AddRange(events);
		all.Add((length, "_onAnimationEnd"));
		animator.AddClip(state, length, false, all.ToArray());
	}

	static GameObject BuildCharacter(GameObject star, GameObject happyNewYear, GameObject lockHelpText)
	{
		var o = Obj("Character", null, 0, -0.5f, "Character");
		o.tag = "Player";
		CharacterClips(o.AddComponent<Animator>());
		// The main box is 3.6 by 4.6 and is offset 0.3 up by the line after next. Locally it spans
		// y −2.0 to 2.6, so with the object at y −0.5 it spans world y −2.5 to 2.1.
		var c = Box<CharacterManager>(o, 3.6f, 4.6f);
		c.mainCollider2D = o.GetComponent<BoxCollider2D>();
		c.mainCollider2D.offset = new Vector2(0, 0.3f);
		c.clapAudio = o.AddComponent<AudioSource>();
		c.earLeftCollider2D = Circle(o, "EarLeft", -1.2f, 2.2f, 0.4f);
		c.earRightCollider2D = Circle(o, "EarRight", 1.2f, 2.2f, 0.4f);
		c.handLeftCollider2D = Circle(o, "HandLeft", -1.5f, 0.2f, 0.4f);
		c.handRightCollider2D = Circle(o, "HandRight", 1.5f, 0.2f, 0.4f);
		c.footLeftCollider2D = Circle(o, "FootLeft", -0.7f, -1.6f, 0.4f);
		c.footRightCollider2D = Circle(o, "FootRight", 0.7f, -1.6f, 0.4f);
		c.tripeCollider2D = Circle(o, "Belly", 0, -0.3f, 0.6f);
		c.faceCollider2D = Circle(o, "Face", 0, 1.2f, 0.6f);
		// The face renderer shares the Face circle's object and starts disabled, so Show leaves
		// its sprite out until it is enabled.
		c.face = c.faceCollider2D.gameObject.AddComponent<SpriteRenderer>();
		c.face.enabled = false;
		// FaceAnchor sits at the same local point as the Face circle, but on its own object with
		// no renderer or collider.
		c.faceTransform = Obj("FaceAnchor", o, 0, 1.2f).transform;
		c.faces = new[] { new Sprite { name = "FaceGood" }, new Sprite { name = "FaceOk" }, new Sprite { name = "FaceMiss" } };
		c.touchLayer = TouchLayer.Character;
		c.recordHelpText = Prefab("RecordHelpText");
		c.lockHelpText = lockHelpText;
		c.starObject = star;
		c.happyNewYearObject = happyNewYear;
		return o;
	}

	static void BuildYellowBird(GameObject star, GameObject happyNewYear, GameObject lockHelpText)
	{
		// The bird's single circle, radius 0.7, is on the bird's own object. It registers on the
		// same Character touch layer as the character, with order 1.
		var o = Obj("YellowBird", null, 4.5f, -2.8f, "YellowBird");
		var animator = o.AddComponent<Animator>();
		animator.AddClip("Idle", 1.0f, true);
		animator.AddClip("Shout", 1.0f, false, (1.0f, "_endShout"));
		animator.AddClip("Dance", 0.7f, true, (0, "_onDanceStart"), (0.7f, "_onDanceEnd"));
		o.AddComponent<CircleCollider2D>().radius = 0.7f;
		var bird = o.AddComponent<YellowBird>();
		bird.layer = TouchLayer.Character;
		bird.intLayerOrder = 1;
		bird.lockHelpText = lockHelpText;
		bird.starObject = star;
		bird.happyNewYearObject = happyNewYear;
	}

	static void BuildTopRight()
	{
		var o = Obj("TopRight");
		var t = o.AddComponent<TopRightManager>();
		// Positions are relative to TopRight at the origin: the three buttons sit one unit apart
		// at x −0.7, −1.7 and −2.7, all at y −0.7.
		t.settingButton = Btn<Button>("SettingButton", o, -0.7f, -0.7f, TouchLayer.MainUI, 0);
		t.clapHandButton = Btn<Button>("ClapHandButton", o, -1.7f, -0.7f, TouchLayer.MainUI, 0);
		t.clapButton = Simple<ClapButton>("ClapButton", o, -2.7f, -0.7f);
		t.clapHelpShow = Prefab("ClapHelp");
		var tap = Prefab("TapHint");
		var tapAnimator = tap.AddComponent<Animator>();
		tapAnimator.AddClip("TapShow", 0.5f, false);
		tapAnimator.AddClip("TapClap", 0.3f, false);
		tapAnimator.AddClip("TapHide", 0.5f, false);
		// TapManager gets the animator on its own object; its three clips carry no events.
		tap.AddComponent<TapManager>().tapAnimator = tapAnimator;
		t.tapObject = tap;
		t.settingLayer = BuildSettingLayer();
	}

	static GameObject BuildSettingLayer()
	{
		var o = Prefab("SettingLayer");
		// The panel's box is 11 by 8.5, offset by (−0.5, −0.5) on the line below. Relative to the
		// layer it therefore covers x −6 to 5 and y −4.75 to 3.75.
		var v = Box<UnLockSettingView>(o, 11, 8.5f);
		o.GetComponent<BoxCollider2D>().offset = new Vector2(-0.5f, -0.5f);
		v.layer = TouchLayer.SettingUI;
		v.background = Obj("Panel", o, 0, 0, "Panel").GetComponent<SpriteRenderer>();
		var locks = Obj("Locks", o);
		string[] names = { "WaveHand", "ClapHand", "ClapTripe", "ClapFoot", "ClapEar", "YellowBird", "UnLockAll" };
		var buttons = new LockButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// The first six buttons form a row at y 2.5, starting at x −4 in steps of 1.5: −4,
			// −2.5, −1, 0.5, 2 and 3.5. UnLockAll, the seventh, sits alone at (−4, 1.2). Each
			// button gets a Lock sprite child at (0.3, 0.3) as its lockObject.
			buttons[i] = Btn<LockButton>(names[i] + "Button", locks, i < 6 ? -4 + 1.5f * i : -4, i < 6 ? 2.5f : 1.2f, TouchLayer.SettingUI, 2);
			buttons[i].lockObject = Obj(names[i] + "Lock", buttons[i].gameObject, 0.3f, 0.3f, "Lock");
		}
		// UnLockSettingView and SettingManager receive the same button objects by index, so the
		// order of names decides which button is which kind in both.
		v.waveHandButton = buttons[0];
		v.clapHandButton = buttons[1];
		v.clapTripeButton = buttons[2];
		v.clapFootButton = buttons[3];
		v.clapEarButton = buttons[4];
		v.yellowBirdButton = buttons[5];
		v.unLockAllButton = buttons[6];
		Label(buttons[6].gameObject, TextKey.UnlockAll);

		// The three alpha sliders are horizontal and 4 units long, one unit apart going down from
		// the layer's centre. They use order 3, where the lock buttons use 2.
		v.backgroundSlider = Slider<SettingAlphaSlider>("BackgroundSlider", o, 0, 0, 2, false, TouchLayer.SettingUI, 3);
		v.platformSlider = Slider<SettingAlphaSlider>("PlatformSlider", o, 0, -1, 2, false, TouchLayer.SettingUI, 3);
		v.characterSlider = Slider<SettingAlphaSlider>("CharacterSlider", o, 0, -2, 2, false, TouchLayer.SettingUI, 3);
		Label(v.backgroundSlider.gameObject, TextKey.BackgroundOpacity);
		Label(v.platformSlider.gameObject, TextKey.PlatformOpacity);
		Label(v.characterSlider.gameObject, TextKey.MonsterOpacity);

		var sound = Obj("Sound", o, 0, -3.5f);
		// The sound box is 9 by 1.4 with order 1. Relative to the Sound object, 3.5 below the
		// layer, its select buttons sit at x −3.5, −2.5 and −1.5, and the other three buttons at
		// 1, 2 and 3.
		var s = Box<SoundSettingView>(sound, 9, 1.4f);
		s.layer = TouchLayer.SettingUI;
		s.inLayerOrder = 1;
		s.selectButtons = new Button[3];
		for (int i = 0; i < 3; i++) s.selectButtons[i] = Btn<Button>("Sound" + (i + 1), sound, -3.5f + i, 0, TouchLayer.SettingUI, 2);
		s.gameCenterButton = Btn<Button>("GameCenterButton", sound, 1, 0, TouchLayer.SettingUI, 2);
		s.aboutUsButton = Btn<Button>("AboutUsButton", sound, 2, 0, TouchLayer.SettingUI, 2);
		s.ourAppsButton = Btn<Button>("OurAppsButton", sound, 3, 0, TouchLayer.SettingUI, 2);
		s.aboutUsView = BuildAboutUs();
		v.hideGameObjects = new[] { locks, sound };
		v.lockHelpView = BuildLockHelp();

		var m = o.AddComponent<SettingManager>();
		// SettingBg is a second sprite object at the centre, beside Panel, and belongs to
		// SettingManager rather than to the view.
		m.settingBg = Obj("SettingBg", o, 0, 0, "SettingBg").GetComponent<SpriteRenderer>();
		m.waveHandButton = buttons[0];
		m.clapHandButton = buttons[1];
		m.clapTripeButton = buttons[2];
		m.clapFootButton = buttons[3];
		m.clapEarButton = buttons[4];
		m.yellowBirdButton = buttons[5];
		m.unLockAllButton = buttons[6];
		return Engine.Prefab(o);
	}

	static void Label(GameObject parent, TextKey key)
	{
		// Each label is a child 3.5 units left of its parent and is named after its key, for
		// example UnlockAllLabel. The TextMesh is added before TextController, which receives the
		// key.
		var o = Obj(key + "Label", parent, -3.5f, 0);
		o.AddComponent<TextMesh>();
		o.AddComponent<TextController>().key = key;
	}

	static GameObject BuildAboutUs()
	{
		var o = Prefab("AboutUs");
		// The view starts with the AboutEn sprite, which is also kept as En_Sprite. AboutCn exists
		// only in its field. The back button is a child of the view at (−4, 3).
		var view = Obj("AboutView", o, 0, 0, "AboutEn");
		var adapt = view.AddComponent<SpriteLanguageAdapt>();
		adapt.En_Sprite = view.GetComponent<SpriteRenderer>().sprite;
		adapt.Cn_Sprite = new Sprite { name = "AboutCn" };
		view.AddComponent<SettingHelpView>().backButton = Simple<SimpleButton>("Back", view, -4, 3);
		return Engine.Prefab(o);
	}

	static GameObject BuildLockHelp()
	{
		var o = Prefab("LockHelp");
		var help = o.AddComponent<UnLockHelpView>();
		help.buyView = Prefab("BuyView");
		// Close and Buy sit 4 units apart at y −1.5, while the buy view is a separate prefab
		// passed in through buyView.
		help.closeButton = Simple<SimpleButton>("Close", o, 2, -1.5f);
		help.buyButton = Simple<SimpleButton>("Buy", o, -2, -1.5f);
		return Engine.Prefab(o);
	}
}
