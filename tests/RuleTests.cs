/*
 * Checks the rules under the jobs through the same static Game helpers: which layer takes a touch,
 * how beat timing grades and scores taps, when rewards appear, when tap tempo starts over, which
 * taps are ignored, how unlocks are granted, how the tempo slider bounds its value and which
 * microphone peaks count as claps.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void Touch_TopmostLayerAndOrderTakeThePress_TheHolderKeepsItToRelease()
	{
		Start();
		// The spider takes the press and keeps it across the belly, so the tempo becomes 126 and
		// no Tripe sound plays. In reverse the belly holds the press, leaving the tempo alone and
		// sounding once.
		Player.Drag(Spider.x, Spider.y, Belly.x, Belly.y);
		Wait(0.5f);
		Assert.Equal("126", Text("Tempo"));
		Assert.Equal(0, Count("sound Tripe"));
		Player.Drag(Belly.x, Belly.y, Spider.x, Spider.y);
		Wait(0.5f);
		Assert.Equal("126", Text("Tempo"));
		Assert.Equal(1, Count("sound Tripe"));

		// With the settings panel open, it sits above the character: the ear tap is silent while
		// the lock area still answers.
		Tap(SettingButton);
		Tap(Spider);
		Tap(LeftEar);
		Wait(0.5f);
		Assert.Equal(0, Count("sound LeftEar"));
		Tap(new Vector2(-4, 2.5f));
		Wait(0.1f);
		Assert.NotNull(Find("LockHelp(Clone)"));
	}

	[Fact]
	public void Beat_UnderAQuarterOfABeatCounts_AMissResetsTheCombo()
	{
		Start();
		TapTempoDance();
		// Offsets of 0.05 and 0.1 from the beat grade good and ok and build a combo of 3. An
		// offset of 0.2 is a miss that zeroes the combo but keeps the score.
		TapOnBeats(2, 0.05f);
		Assert.Equal("FaceGood", Sprite("Face"));
		TapOnBeats(1, 0.1f);
		Assert.Equal("FaceOk", Sprite("Face"));
		Assert.Equal("3", Text("Combo"));
		TapOnBeats(1, 0.2f);
		Assert.Equal("FaceMiss", Sprite("Face"));
		Assert.Equal("0", Text("Combo"));
		Assert.Equal("3", Text("Score"));
	}

	[Fact]
	public void Rewards_At10_30_50_ThenEvery20WithTaps()
	{
		Start();
		TapTempoDance();
		// Seventy taps give one HappyNewYear, four Stars and two Gifts.
		TapOnBeats(70);
		Assert.Equal(1, Count("instantiate HappyNewYear"));
		Assert.Equal(4, Count("instantiate Stars"));
		Assert.Equal(2, Count("instantiate Gift"));
	}

	[Fact]
	public void Rewards_At10_30_50_ThenEvery10WithHandClaps()
	{
		Start();
		Tap(HandClapButton);
		Wait(1.7f);
		// With hand claps, 71 peaks give five Stars, at 10, 30, 50, 60 and 70 if rewards come
		// every 10 after 50, and three Gifts.
		Microphone.Hear(Wav(0.9f, Every(0.75f, 71)));
		Wait(54);
		Assert.Equal(1, Count("instantiate HappyNewYear"));
		Assert.Equal(5, Count("instantiate Stars"));
		Assert.Equal(3, Count("instantiate Gift"));
	}

	[Fact]
	public void TapTempo_TwoTapsMoreThan3SecondsApartStartOver()
	{
		Start();
		Tap(ClapAt);
		// After a 3.5 s gap the second tap starts a new count, so the tempo text shows 80 and
		// tapping is still in progress until the third tap sets 120.
		Wait(3.5f);
		Tap(ClapAt);
		Assert.Equal("80", Text("Tempo"));
		Assert.True(TopRightManager.ShareManager.IsTapClicking());
		Wait(28 / 60f);
		Tap(ClapAt);
		Assert.Equal("120", Text("Tempo"));
		Assert.False(TopRightManager.ShareManager.IsTapClicking());
	}

	[Fact]
	public void Taps_OnTwoPartsInTheDoubleTapWindowPlayNothing()
	{
		Start();
		// Two different parts tapped within the double-tap window produce no sound and no
		// character motion.
		Tap(LeftEar);
		Tap(RightHand);
		Wait(1);
		Assert.Equal(0, Count("sound "));
		Assert.Equal(0, Count("play Character"));
	}

	[Fact]
	public void Lock_OneKindOrUnlockAll_AndNothingInTheGameBuys()
	{
		// Buying ClapEar unlocks only the left ear; the right hand double tap still opens the lock
		// help.
		Start(bought: UnLockKind.ClapEar);
		DoubleTap(LeftEar);
		Wait(1.5f);
		Assert.Equal("LeftEarMotion", State("Character"));
		Tap(Belly);
		DoubleTap(RightHand);
		Wait(0.5f);
		Assert.Equal(1, Count("instantiate LockHelpText"));

		Start(bought: UnLockKind.UnLockAll);
		Assert.True(new[] { UnLockKind.WaveHand, UnLockKind.ClapTripe, UnLockKind.YellowBird }.All(GameDataManager.ShareManager.IsUnLock));

		var prefs = Path.GetTempFileName();
		Start(prefs);
		Start(prefs);
		Tap(SettingButton);
		// Each lock position opens its help, and (-2, -1.5) then opens the buy view, giving six
		// buy views. No Bought text reaches prefs, and WaveHand stays locked.
		foreach (var x in new[] { -4f, -2.5f, -1f, 0.5f, 2f, 3.5f })
		{
			Tap(new Vector2(x, 2.5f));
			Wait(0.1f);
			Tap(new Vector2(-2, -1.5f));
			Wait(0.1f);
		}
		Assert.Equal(6, Count("instantiate BuyView"));
		Assert.DoesNotContain("Bought", File.ReadAllText(prefs));
		Assert.False(GameDataManager.ShareManager.IsUnLock(UnLockKind.WaveHand));
	}

	[Fact]
	public void Slider_IgnoresValuesOutside0To1_ClampsADrag()
	{
		Start();
		// A value of 1.5 is dropped, so the slider keeps 0.25. A drag past the top clamps to 1,
		// which maps to tempo 200.
		NetManager.ShareManager.spider.Value(1.5f);
		Assert.Equal(0.25f, NetManager.ShareManager.spider.Value());
		Player.Drag(Spider.x, Spider.y, Spider.x, 4);
		Assert.Equal(1, NetManager.ShareManager.spider.Value());
		Assert.Equal("200", Text("Tempo"));
	}

	[Fact]
	public void ClapDetection_PassesOverQuietAndOverASecondPeakTooClose()
	{
		Start();
		Tap(HandClapButton);
		Wait(1.7f);
		// Peaks at level 0.2 are too quiet, so detection is still waiting 3 s later.
		Microphone.Hear(Wav(0.2f, Every(0.75f, 4)));
		Wait(3);
		Assert.True(RecordManager.ShareManager.IsUserStartClapDetecting());
		// A second set of loud peaks is shifted close to the first; those too-close peaks are
		// passed over, and only three claps score.
		Microphone.Hear(Wav(0.9f, Every(0.75f, 4).Concat(Every(0.75f, 4, 0.6f)).ToArray()));
		Wait(3);
		Assert.Equal("DanceMotion", State("Character"));
		Assert.Equal("3", Text("Score"));
	}
}
