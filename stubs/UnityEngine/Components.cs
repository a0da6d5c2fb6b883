// Stands in for the Unity engine's components: colliders, renderers, text, the animator, the
// camera, the UI slider, and the input, time, screen and log that the scripts read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;

		/// <summary>Computed from the object's position and scale; false while inactive or disabled.</summary>
		public bool OverlapPoint(Vector2 point)
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			var scale = transform.lossyScale;
			var center = transform.position + Vector3.Scale(offset, scale);
			return Contains(point.x - center.x, point.y - center.y, Math.Abs(scale.x), Math.Abs(scale.y));
		}

		protected abstract bool Contains(float dx, float dy, float scaleX, float scaleY);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		protected override bool Contains(float dx, float dy, float scaleX, float scaleY)
		{
			return Math.Abs(dx) <= size.x * scaleX / 2 && Math.Abs(dy) <= size.y * scaleY / 2;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		protected override bool Contains(float dx, float dy, float scaleX, float scaleY)
		{
			float r = radius * Math.Max(scaleX, scaleY);
			return dx * dx + dy * dy <= r * r;
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		string _text;

		public string text
		{
			get { return _text; }
			set
			{
				_text = value;
				Engine.Print("text " + name + " " + value);
			}
		}
	}

	/// <summary>
	/// Plays the clips that the host gives it. As game time runs, at the animator's speed, each
	/// event passed calls its method on the object's scripts; a looping clip starts over, one that
	/// doesn't loop holds its last frame.
	/// </summary>
	public class Animator : Behaviour
	{
		class Clip
		{
			public string name;
			public float length;
			public bool loop;
			public List<KeyValuePair<float, string>> events;
		}

		readonly Dictionary<string, Clip> _clips = new Dictionary<string, Clip>();
		Clip _clip;
		float _time;
		bool _fresh;
		int _version;
		public float speed = 1;

		public string state { get { return _clip == null ? null : _clip.name; } }

		/// <summary>The host's part: a state, its length in seconds, and events as (time, method).</summary>
		public void AddClip(string name, float length, bool loop, params (float time, string method)[] events)
		{
			var clip = new Clip { name = name, length = length, loop = loop };
			clip.events = events.OrderBy(e => e.time).Select(e => new KeyValuePair<float, string>(e.time, e.method)).ToList();
			_clips[name] = clip;
			if (_clip == null)
			{
				_clip = clip;
				_fresh = true;
			}
		}

		/// <summary>Starts the state, or lets it run on where it is playing already.</summary>
		public void Play(string stateName)
		{
			Engine.Print("play " + name + " " + stateName);
			if (state != stateName) _play(stateName, 0);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			Engine.Print("play " + name + " " + stateName);
			_play(stateName, normalizedTime);
		}

		void _play(string stateName, float normalizedTime)
		{
			if (!_clips.TryGetValue(stateName, out _clip))
			{
				_clip = new Clip { name = stateName, events = new List<KeyValuePair<float, string>>() };
			}
			_time = normalizedTime * _clip.length;
			_fresh = true;
			_version++;
		}

		internal void Advance(float seconds)
		{
			for (int guard = 0; _clip != null && seconds > 0 && speed > 0 && guard < 100; guard++)
			{
				seconds = _advanceClip(seconds);
			}
		}

		/// <summary>Returns the seconds left over when an event played another state or the clip looped.</summary>
		float _advanceClip(float seconds)
		{
			var clip = _clip;
			int version = _version;
			float rate = speed;
			float from = _time, to = from + seconds * rate, reach = Math.Min(to, clip.length);
			bool fresh = _fresh;
			_fresh = false;
			foreach (var e in clip.events)
			{
				if ((fresh ? e.Key < from : e.Key <= from) || e.Key > reach) continue;
				Engine.SendMessage(gameObject, e.Value);
				if (_version != version) return (to - e.Key) / rate;
			}
			if (clip.loop && clip.length > 0 && to >= clip.length)
			{
				_time = 0;
				_fresh = true;
				return (to - clip.length) / rate;
			}
			_time = reach;
			return 0;
		}
	}

	/// <summary>An orthographic camera; Camera.main is the active one tagged MainCamera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
			}
		}

		float _unit { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * _unit, c.y + (p.y - Screen.height / 2f) * _unit, 0);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) / _unit + Screen.width / 2f, (p.y - c.y) / _unit + Screen.height / 2f, 0);
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public enum KeyCode
	{
		Mouse0
	}

	/// <summary>The mouse, set by the host through Engine.Touch; a press or release lasts one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		internal static int downFrame = -1, upFrame = -1;

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Mouse0 && downFrame == Engine.frameCount;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return key == KeyCode.Mouse0 && upFrame == Engine.frameCount;
		}
	}

	/// <summary>Game time: 60 frames a second.</summary>
	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log " + Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void LogWarning(object message) { Engine.Print("warning " + message); }
		public static void LogError(object message) { Engine.Print("error " + message); }
	}
}

namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		float _value;
		public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
	}
}
