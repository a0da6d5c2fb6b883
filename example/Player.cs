using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays a script of actions on the running scene, one a line, at 60 frames a second:
/// tap X Y, drag X1 Y1 X2 Y2, wait SECONDS, mic FILE, show; # starts a comment.
/// </summary>
public static class Player
{
	public static void Run(string line)
	{
		int hash = line.IndexOf('#');
		var words = (hash < 0 ? line : line.Substring(0, hash)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		Func<int, float> n = i => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words[0])
		{
			case "tap": Tap(n(1), n(2)); break;
			case "drag": Drag(n(1), n(2), n(3), n(4)); break;
			case "wait": Wait(n(1)); break;
			case "mic": Microphone.Hear(string.Join(" ", words.Skip(1))); break;
			case "show": Show(); break;
			default: throw new FormatException("unknown action: " + line);
		}
	}

	/// <summary>Press at a world point on one frame, release on the next.</summary>
	public static void Tap(float x, float y)
	{
		Engine.Touch(new Vector2(x, y), true, false);
		Engine.Touch(new Vector2(x, y), false, true);
	}

	/// <summary>Press at the first point, move to the second over ten frames, release there.</summary>
	public static void Drag(float x1, float y1, float x2, float y2)
	{
		Engine.Touch(new Vector2(x1, y1), true, false);
		for (int i = 1; i <= 10; i++) Engine.Touch(new Vector2(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10), false, false);
		Engine.Touch(new Vector2(x2, y2), false, true);
	}

	public static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Frame();
	}

	/// <summary>Prints each active object: name, position, collider, sprite and alpha, text, animator state.</summary>
	public static void Show()
	{
		foreach (var o in Engine.Objects)
		{
			var p = o.transform.position;
			var line = string.Format(CultureInfo.InvariantCulture, "show {0} ({1:0.##}, {2:0.##})", o.name, p.x, p.y);
			var box = o.GetComponent<BoxCollider2D>();
			var circle = o.GetComponent<CircleCollider2D>();
			var sprite = o.GetComponent<SpriteRenderer>();
			var text = o.GetComponent<TextMesh>();
			var animator = o.GetComponent<Animator>();
			if (box != null) line += string.Format(CultureInfo.InvariantCulture, " box {0:0.##}x{1:0.##}", box.size.x, box.size.y);
			if (circle != null) line += string.Format(CultureInfo.InvariantCulture, " circle {0:0.##}", circle.radius);
			if (sprite != null && sprite.enabled) line += string.Format(CultureInfo.InvariantCulture, " sprite {0} alpha {1:0.##}", sprite.sprite == null ? "-" : sprite.sprite.name, sprite.color.a);
			if (text != null) line += " text \"" + text.text + "\"";
			if (animator != null) line += " state " + animator.state;
			Engine.Print(line);
		}
	}
}
