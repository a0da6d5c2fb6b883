using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part on the stand-in in stubs/ and plays a script of actions.
/// dotnet run --project example -- [--prefs FILE] [--lang English|Chinese] [--platform NAME] SCRIPT
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".clap-game-prefs");
		string script = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs") prefs = args[++i];
			else if (args[i] == "--lang") Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i]);
			else if (args[i] == "--platform") Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]);
			else script = args[i];
		}
		if (script == null)
		{
			Console.Error.WriteLine("usage: example [--prefs FILE] [--lang English|Chinese] [--platform NAME] SCRIPT|-");
			return 2;
		}
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		PlayerPrefs.Use(prefs);
		Scenes.Register();
		Scenes.Launch();
		var reader = script == "-" ? Console.In : new StreamReader(script);
		for (string line; (line = reader.ReadLine()) != null;) Player.Run(line);
		return 0;
	}
}
