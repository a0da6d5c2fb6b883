using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the scenes that example/ builds and plays them frame by frame, keeping what they print.</summary>
static class Game
{
	public static readonly List<string> Lines = new List<string>();
	public static readonly Vector2 ClapAt = new Vector2(3.97f, 4.3f), HandClapButton = new Vector2(4.97f, 4.3f),
		SettingButton = new Vector2(5.97f, 4.3f), LeftEar = new Vector2(-1.2f, 1.7f), RightHand = new Vector2(1.5f, -0.3f),
		Belly = new Vector2(0, -0.8f), Face = new Vector2(0, 0.7f), Bird = new Vector2(4.5f, -2.8f), Spider = new Vector2(-5.5f, -2.25f);

	/// <summary>A launch; without a prefs file the guide was seen already. Bought kinds are the test's own call.</summary>
	public static void Start(string prefs = null, SystemLanguage language = SystemLanguage.English, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, params UnLockKind[] bought)
	{
		Engine.Output = Lines.Add;
		Engine.Reset();
		Lines.Clear();
		Application.systemLanguage = language;
		Application.platform = platform;
		PlayerPrefs.Use(prefs);
		if (prefs == null) PlayerPrefs.SetInt("ShowGuideScene", 1);
		foreach (var kind in bought) PlayerPrefs.SetInt("Bought" + kind, 1);
		Scenes.Register();
		Scenes.Launch();
	}

	public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name); }
	public static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }
	public static string State(string name) { return Find(name).GetComponent<Animator>().state; }
	public static float Alpha(string name) { return Find(name).GetComponent<SpriteRenderer>().color.a; }
	public static string Sprite(string name) { return Find(name).GetComponent<SpriteRenderer>().sprite.name; }
	public static int Count(string text) { return Lines.Count(l => l.Contains(text)); }
	public static void Tap(Vector2 p) { Player.Tap(p.x, p.y); }
	public static void Wait(float seconds) { Player.Wait(seconds); }

	public static void DoubleTap(Vector2 p)
	{
		Tap(p);
		Tap(p);
	}

	/// <summary>Runs frames until a line with text is printed.</summary>
	public static void WaitFor(string text, float seconds = 10)
	{
		int seen = Lines.Count;
		for (int i = 0; i < seconds * 60; i++)
		{
			Engine.Frame();
			if (Lines.Skip(seen).Any(l => l.Contains(text))) return;
		}
		throw new Xunit.Sdk.XunitException("not printed: " + text);
	}

	/// <summary>Two taps 0.5 s apart on the clap button, then the dance: tempo 120.</summary>
	public static void TapTempoDance()
	{
		Tap(ClapAt);
		Wait(28 / 60f);
		Tap(ClapAt);
		WaitFor("play Character DanceMotion");
	}

	/// <summary>Taps the clap button right after each of the next beats, late by the seconds given.</summary>
	public static void TapOnBeats(int beats, float late = 0)
	{
		for (int i = 0; i < beats; i++)
		{
			WaitFor("sound sound1");
			Wait(late);
			Tap(ClapAt);
		}
	}

	/// <summary>A mono 16-bit WAV at 16 kHz: a clap (a short, loud, fading burst) at each time given.</summary>
	public static string Wav(float amplitude, params float[] claps)
	{
		const int rate = 16000;
		var samples = new short[(int)((claps.Max() + 1) * rate)];
		foreach (var t in claps)
		{
			for (int i = 0; i < 400; i++) samples[(int)(t * rate) + i] = (short)(amplitude * 32767 * Math.Exp(-i / 80.0) * (i % 2 == 0 ? 1 : -1));
		}
		var file = Path.GetTempFileName();
		using (var w = new BinaryWriter(File.Create(file)))
		{
			w.Write("RIFF".ToCharArray()); w.Write(36 + samples.Length * 2); w.Write("WAVEfmt ".ToCharArray());
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
			w.Write("data".ToCharArray()); w.Write(samples.Length * 2);
			foreach (var s in samples) w.Write(s);
		}
		return file;
	}

	public static float[] Every(float step, int count, float from = 0.5f)
	{
		return Enumerable.Range(0, count).Select(i => from + i * step).ToArray();
	}
}
