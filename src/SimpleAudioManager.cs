/*
 * Loads audio clips from the Resources Sounds folder and plays them through the AudioSource on
 * this GameObject, reached through the legacy audio property. Loaded clips are cached by their
 * full resource path, so later requests for the same name reuse the clip instead of loading it
 * again. Play replaces whatever is sounding, while the PlayOneShot variants layer a clip over it.
 * One variant plays on an AudioSource supplied by the caller. A static accessor returns the
 * instance that last ran Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleAudioManager : MonoBehaviour
{
	private static SimpleAudioManager _manager = null;
	public static SimpleAudioManager ShareManager
	{
		get
		{
			return _manager;
		}
	}
	/// <summary>
	/// Keys are the prefixed path, e.g. "Sounds/clap" for an argument of "clap". Only successful
	/// loads are stored, so a missing clip is loaded and logged again on every request.
	/// </summary>
	private Dictionary<string, AudioClip> cacheClip = new Dictionary<string, AudioClip>();
	
	void Awake()
	{
		_manager = this;
	}
	
	public AudioClip GetAudioClip(string path)
	{
		path = "Sounds/" + path;
		AudioClip aC = null;
		if (cacheClip.ContainsKey(path))
		{
			aC = cacheClip[path];
		}
		else
		{
			aC = Resources.Load(path, typeof(AudioClip)) as AudioClip;
			if (aC != null)
			{
				cacheClip.Add(path, aC);
			}
			else
			{
				Debug.LogError("> can load" + path);
			}
		}
		return aC;
	}
	public void Play(string path, bool isLoop = false, float volume = 1)
	{
		path = "Sounds/" + path;       
		// Stopping first means the new clip cuts off the previous one rather than overlapping it.
		audio.Stop();
		AudioClip aC = null;
		if (cacheClip.ContainsKey(path))
		{
			aC = cacheClip[path];
		}
		if (aC == null)
		{
			aC = Resources.Load(path, typeof(AudioClip)) as AudioClip;
			if (aC != null)
			{
				cacheClip.Add(path, aC);
			}
			else
			{
				Debug.LogError("> can load" + path);
			}
		}
		audio.clip = aC;
		audio.loop = isLoop;
		audio.Play();
	}
    
    public void Play(AudioClip clip, bool isLoop = false, float volume = 1)
    {
        audio.Stop();
        audio.clip = clip;
        audio.volume = volume;
        audio.loop = isLoop;
        audio.Play();
    }

	public void PlayOneShot(AudioClip clip, bool isLoop = false, float volume = 1)
	{
		// Volume and loop are written to the shared source itself, so they persist into later
		// calls that do not set them.
		audio.volume = volume;
        audio.loop = isLoop;
        audio.PlayOneShot(clip);
	}

    public void PlayOneShotWithoutCache(string path, bool isLoop = false, float volume = 1)
    {
        // Stops any clip already on the source, then loads straight from Resources without reading
        // or filling the cache.
        Stop();
        path = "Sounds/" + path;
        AudioClip aC = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        audio.volume = volume;
        audio.loop = isLoop;
        audio.PlayOneShot(aC);
    }
    
    public void PlayOneShot(string path, bool isLoop = false, float volume = 1)
    {
        path = "Sounds/" + path;
        AudioClip aC = null;
        if (cacheClip.ContainsKey(path))
        {
            aC = cacheClip[path];
        }
        if (aC == null)
        {
            aC = Resources.Load(path, typeof(AudioClip)) as AudioClip;
            if (aC != null)
            {
                cacheClip.Add(path, aC);
            }
            else
            {
                Debug.LogError("> can load" + path);
            }
        }
        audio.volume = volume;
        audio.loop = isLoop;
        audio.PlayOneShot(aC);
    }
    
    public void PlayOneShot(string path, AudioSource ad, bool isLoop = false)
    {
        path = "Sounds/" + path;
        AudioClip aC = null;
        if (cacheClip.ContainsKey(path))
        {
            aC = cacheClip[path];
        }
        if (aC == null)
        {
            aC = Resources.Load(path, typeof(AudioClip)) as AudioClip;
            if (aC != null)
            {
                cacheClip.Add(path, aC);
            }
            else
            {
                Debug.LogError("> can load" + path);
            }
        }
        // Only loop is set on the caller's source; its volume is left as it is.
        ad.loop = isLoop;
        ad.PlayOneShot(aC);
    }

    public AudioClip get(string path)
    {
        path = "Sounds/" + path;
        AudioClip aC = null;
        if (cacheClip.ContainsKey(path))
        {
            aC = cacheClip[path];
        }
        if (aC == null)
        {
            aC = Resources.Load(path, typeof(AudioClip)) as AudioClip;
            if (aC != null)
            {
                cacheClip.Add(path, aC);
            }
            else
            {
                Debug.LogError("> can load" + path);
            }
        }
        return aC;
    }

    public AudioClip load(string name)
    {
        // Bypasses the cache entirely, so each call performs a fresh resource load.
        return Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
    }

    public void Stop()
    {
        audio.Stop();
    }
}
