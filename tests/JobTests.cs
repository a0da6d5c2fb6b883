/*
 * Drives the game through the static Game helpers, with one fact per job a player can do. Each
 * test launches with Start, optionally passing a prefs file, a bought unlock kind, a platform or a
 * language. It then feeds taps, drags, waits and microphone audio, and checks scene names,
 * animator states, texts, sprites, alphas and counted events. Tests that reuse one prefs path call
 * Start more than once, so a value written in one launch must be read back by the next.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>One short test for each job of shared/jobs.md.</summary>
public class JobTests
{
	[Fact]
	public void Launch_ShowsTheGuideOnceThenTheMainGame()
	{
		var prefs = Path.GetTempFileName();
		// Deleting the temporary file makes the first launch find no prefs, so the guide is shown;
		// the second Start on the same path reads the ShowGuideScene flag and goes to MainGame.
		File.Delete(prefs);
		Start(prefs);
		Assert.Equal("GuideScene", Engine.scene);
		Assert.Contains("ShowGuideScene=1", File.ReadAllText(prefs));
		Start(prefs);
		Assert.Equal("MainGame", Engine.scene);
	}

	[Fact]
	public void TapOnAPart_PlaysItsMotionAndSoundThenIdle()
	{
		Start();
		Tap(LeftEar);
		// The part's motion must be playing 0.35 s after the tap and back to Idle by 1.45 s.
		Wait(0.35f);
		Assert.Equal("LeftEarMotion", State("Character"));
		Assert.Equal(1, Count("sound LeftEar"));
		Wait(1.1f);
		Assert.Equal("Idle", State("Character"));
	}

	[Fact]
	public void DoubleTap_LockedShowsTheHelp_BoughtLoopsOnTheBeatUntilABodyTap()
	{
		Start();
		// With nothing bought, the double tap only opens the lock help text and the character
		// stays Idle.
		DoubleTap(RightHand);
		Wait(0.5f);
		Assert.NotNull(Find("LockHelpText(Clone)"));
		Assert.Equal("Idle", State("Character"));

		// Once WaveHand is bought, the same double tap loops the motion with at least three sound1
		// beats in two seconds; a belly tap stops it and reports a score of 0 once.
		Start(bought: UnLockKind.WaveHand);
		DoubleTap(RightHand);
		Wait(2);
		Assert.Equal("RightHandMotion", State("Character"));
		Assert.True(Count("sound sound1") >= 3);
		Tap(Belly);
		Assert.Equal("Idle", State("Character"));
		Assert.Equal(1, Count("leaderboard report 0"));
	}

	[Fact]
	public void TapTempo_SetsTheTempoAndTheDance_TapsOnTheBeatScoreUntilSilenceOrABodyTap()
	{
		Start();
		Tap(ClapAt);
		Wait(34 / 60f);
		Tap(ClapAt);
		int tempo = int.Parse(Text("Tempo"));
		Assert.InRange(tempo, 99, 100);
		// Worked number: a tempo of 100 puts the spider at -3.5 + 5 × 60 / 160 = -1.625, and the
		// range 40 to 200 maps to y -3.5 to 1.5.
		Assert.Equal(-3.5f + 5f * (tempo - 40) / 160, Find("SpiderHandle").transform.position.y, 3);
		WaitFor("play Character DanceMotion");
		// Ten taps on the beat give score and combo 10 and one Stars effect. After 0.95 s with no
		// tap the combo drops to 0 while MaxCombo keeps 10.
		TapOnBeats(10);
		Assert.Equal("10", Text("Score"));
		Assert.Equal("10", Text("Combo"));
		Assert.Equal(1, Count("instantiate Stars"));
		Wait(0.95f);
		Assert.Equal("0", Text("Combo"));
		Assert.Equal("10", Text("MaxCombo"));
		Tap(Belly);
		Assert.Equal("Idle", State("Character"));
	}

	[Fact]
	public void HandClaps_StartTheDanceAndEachIsScored()
	{
		Start();
		Tap(HandClapButton);
		Assert.Equal("ClapHandMotion", State("Character"));
		Assert.Equal(1, Count("instantiate ClapHelp"));
		Wait(0.6f);
		Assert.True(RecordManager.ShareManager.IsUserStartClapDetecting());
		// Detection is already running 0.6 s after the button, and this audio must start the dance
		// with a score and combo of five.
		Microphone.Hear(Wav(0.9f, Every(0.75f, 6)));
		Wait(4.5f);
		Assert.Equal("DanceMotion", State("Character"));
		Assert.Equal("5", Text("Score"));
		Assert.Equal("5", Text("Combo"));
	}

	[Fact]
	public void Voice_HelpOnceThenListenRecordAndPlayBack()
	{
		Start();
		Tap(Face);
		Wait(0.5f);
		Tap(Face);
		Wait(0.5f);
		Assert.Equal(1, Count("instantiate RecordHelpText"));
		// Audio at level 0.5 is queued before the double tap, so the recording has something to
		// capture.
		Microphone.Hear(Wav(0.5f, 1, 2, 3));
		DoubleTap(Face);
		Wait(1);
		Assert.Equal("ListenMotion", State("Character"));
		Assert.Equal("PromptRecording", Sprite("RecordingPrompt"));
		Wait(5);
		Assert.Equal("Idle", State("Character"));
		Assert.Equal("PromptNormal", Sprite("RecordingPrompt"));
		// The buffer holds 5 × 16000 samples read from the clip's start, and its peak must sit
		// near the 0.5 level that was heard.
		var record = new float[5 * 16000];
		RecordManager.ShareManager.RecordedClip().GetData(record, 0);
		Assert.InRange(record.Max(), 0.45f, 0.51f);
		// With a recording made, a single face tap plays it back as the Microphone sound.
		Tap(Face);
		Wait(0.5f);
		Assert.Equal(1, Count("sound Microphone"));
	}

	[Fact]
	public void YellowBird_ShoutsDancesWhenBoughtScoresClapsAndStops()
	{
		Start();
		// A single tap always shouts, but an unbought double tap only opens the lock help.
		Tap(Bird);
		Wait(0.5f);
		Assert.Equal("Shout", State("YellowBird"));
		Assert.Equal(1, Count("sound yellowBirdShout"));
		Wait(1);
		DoubleTap(Bird);
		Wait(0.5f);
		Assert.NotNull(Find("LockHelpText(Clone)"));

		Start(bought: UnLockKind.YellowBird);
		DoubleTap(Bird);
		Wait(0.1f);
		Assert.True(YellowBird.Main.IsDancing());
		// Three beats while the bought bird dances score 3, and a single tap then returns it to
		// Idle.
		TapOnBeats(3);
		Assert.Equal("3", Text("Score"));
		Tap(Bird);
		Assert.Equal("Idle", State("YellowBird"));
	}

	[Fact]
	public void Counters_ScoreAndGiftsAreKeptAcrossLaunches()
	{
		var prefs = Path.GetTempFileName();
		// The first launch is spent on the guide, so only the second reaches the main game whose
		// counters are tested.
		Start(prefs);
		Start(prefs);
		TapTempoDance();
		TapOnBeats(30);
		// Thirty beats on the beat have earned one gift 2.5 s later.
		Wait(2.5f);
		Assert.Equal("1", Text("Gifts"));
		Assert.Equal("30", Text("MaxCombo"));
		// A new launch restores score and gifts, but MaxCombo has no text after it.
		Start(prefs);
		Assert.Equal("30", Text("Score"));
		Assert.Equal("1", Text("Gifts"));
		Assert.Null(Text("MaxCombo"));
	}

	[Fact]
	public void UnlockPanel_ShowsLocks_LockedKindOpensHelpAndBuyView_HoldsTouchesBack()
	{
		Start();
		Tap(SettingButton);
		Wait(0.1f);
		// The open panel shows seven objects named with Lock.
		Assert.Equal(7, Engine.Objects.Count(o => o.name.EndsWith("Lock")));
		Tap(Spider);
		Assert.Equal(1, Count("text Tempo"));
		// (-4, 2.5) opens the lock help, and (-2, -1.5) replaces it with the buy view while the
		// WaveHand lock stays.
		Tap(new Vector2(-4, 2.5f));
		Wait(0.1f);
		Assert.NotNull(Find("LockHelp(Clone)"));
		Tap(new Vector2(-2, -1.5f));
		Wait(0.1f);
		Assert.Null(Find("LockHelp(Clone)"));
		Assert.NotNull(Find("BuyView(Clone)"));
		Assert.NotNull(Find("WaveHandLock"));

		// On Android the panel has no UnLockAllButton but does show WaveHandButton.
		Start(platform: RuntimePlatform.Android);
		Tap(SettingButton);
		Wait(0.1f);
		Assert.Null(Find("UnLockAllButton"));
		Assert.NotNull(Find("WaveHandButton"));
	}

	[Fact]
	public void Transparency_SlidersSetAndSaveAlphas_DraggingHidesTheOtherControls()
	{
		var prefs = Path.GetTempFileName();
		Start(prefs);
		Start(prefs);
		Tap(SettingButton);
		Wait(0.1f);
		// While this touch sequence is held, the background alpha follows the slider and Locks and
		// TopRight are hidden. They return 0.6 s after the last call.
		Engine.Touch(new Vector2(2, 0), true, false);
		Engine.Touch(new Vector2(0, 0), false, false);
		Assert.Equal(0.5f, Alpha("Background"), 3);
		Assert.Null(Find("Locks"));
		Assert.Null(Find("TopRight"));
		Engine.Touch(new Vector2(0, 0), false, true);
		Wait(0.6f);
		Assert.NotNull(Find("Locks"));
		Assert.NotNull(Find("TopRight"));
		Assert.Equal(1, Alpha("Panel"));
		Player.Drag(2, -2, 1, -2);
		Assert.Equal(0.75f, Alpha("Character"), 3);
		// A relaunch restores the saved alphas, and the untouched platform stays at 1.
		Start(prefs);
		Assert.Equal(0.5f, Alpha("Background"), 3);
		Assert.Equal(1, Alpha("Platform"));
		Assert.Equal(0.75f, Alpha("Character"), 3);
	}

	[Fact]
	public void SoundSettings_PickTheClapSound_Leaderboard_About_OurApps()
	{
		Start();
		Tap(SettingButton);
		// Buttons along y -3.5: the clap sound picker sets index 1 and plays sound2, then the
		// leaderboard, our apps and about buttons follow.
		Tap(new Vector2(-2.5f, -3.5f));
		Assert.Equal(1, GameDataManager.ShareManager.clapSoundIndex());
		Assert.Equal(1, Count("sound sound2"));
		Tap(new Vector2(1, -3.5f));
		Assert.Equal(1, Count("leaderboard report 0 to score"));
		Assert.Equal(1, Count("leaderboard show"));
		Tap(new Vector2(3, -3.5f));
		Assert.Equal(1, Count("url http://apps.example/OurApps/index.html"));
		Tap(new Vector2(2, -3.5f));
		Wait(0.1f);
		Assert.NotNull(Find("AboutUs(Clone)"));
		Tap(new Vector2(-4, 3));
		Wait(0.1f);
		Assert.Null(Find("AboutUs(Clone)"));
	}

	[Fact]
	public void Spider_DraggedAlongTheNetSetsTheTempo()
	{
		Start();
		// Worked number: y 0.25 gives tempo 160, because -3.5 + 5 × (160 − 40) / 160 = 0.25.
		Player.Drag(Spider.x, Spider.y, Spider.x, 0.25f);
		Assert.Equal("160", Text("Tempo"));
	}

	[Theory]
	[InlineData(SystemLanguage.English, "Background opacity", "AboutEn")]
	[InlineData(SystemLanguage.Chinese, "背景透明度", "AboutCn")]
	public void Languages_TextsAndSpritesFollowTheSystemLanguage(SystemLanguage language, string text, string sprite)
	{
		// The label text and the about sprite are chosen from the language passed to Start.
		Start(language: language);
		Tap(SettingButton);
		Tap(new Vector2(2, -3.5f));
		Wait(0.1f);
		Assert.Equal(text, Text("BackgroundOpacityLabel"));
		Assert.Equal(sprite, Sprite("AboutView"));
	}

	[Fact]
	public void TouchRouting_OffWhileAHelpViewIsOpen_OnAfterIt()
	{
		Start();
		Tap(SettingButton);
		Tap(new Vector2(-4, 2.5f));
		Wait(0.1f);
		// With the lock help open, the our apps button opens no url; after (2, -1.5) closes the
		// help, the same tap opens one.
		Tap(new Vector2(3, -3.5f));
		Assert.Equal(0, Count("url "));
		Tap(new Vector2(2, -1.5f));
		Wait(0.1f);
		Tap(new Vector2(3, -3.5f));
		Assert.Equal(1, Count("url "));
	}

	[Fact]
	public void Sounds_AMissingClipLogsAnError()
	{
		Start();
		// A missing clip logs an error without stopping later lookups such as happy1.
		SimpleAudioManager.ShareManager.PlayOneShot("Nothing");
		Assert.Equal(1, Count("error > can loadSounds/Nothing"));
		Assert.NotNull(SimpleAudioManager.ShareManager.get("happy1"));
	}

	[Fact]
	public void SmallParts_SettingFade_StarsLeave_TapHint_TestLogsTheTag()
	{
		Start();
		Assert.Equal(1, Count("log Player"));
		Tap(SettingButton);
		// The settings background is about half faded at 2.75 s and fully gone by 5.75 s.
		Wait(2.75f);
		Assert.InRange(Alpha("SettingBg"), 0.48f, 0.52f);
		Wait(3);
		Assert.Equal(0, Alpha("SettingBg"));

		Start();
		// The first tempo tap shows the tap hint, and the second hides it; it is destroyed within
		// 5 s, and a Stars effect is gone 10.1 s after it appears.
		Tap(ClapAt);
		Assert.Equal("TapShow", State("TapHint(Clone)"));
		Wait(0.5f);
		Tap(ClapAt);
		Assert.Equal("TapHide", State("TapHint(Clone)"));
		Wait(5);
		Assert.Null(Find("TapHint(Clone)"));
		TapOnBeats(10);
		Assert.NotNull(Find("Stars(Clone)"));
		Wait(10.1f);
		Assert.Null(Find("Stars(Clone)"));
	}
}
