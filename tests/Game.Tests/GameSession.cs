using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game through the player's scene and commands, with its own PlayerPrefs file.
/// </summary>
public sealed class GameSession : IDisposable
{
	private readonly StringWriter output = new StringWriter();
	private readonly Commands commands;

	public GameSession(string prefsFile = null, bool fadeSplash = true)
	{
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
		Environment.SetEnvironmentVariable("GAME_PREFS_FILE", PrefsFile);
		LLNotificationManager.Scheduled.Clear();
		LLStoreManager.AnswerPaid = false;
		Scene.Build();
		commands = new Commands(output);
		if (fadeSplash)
		{
			Run("wait 4");
		}
	}

	public string PrefsFile { get; private set; }

	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	public string Run(params string[] lines)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string line in lines)
		{
			commands.Execute(line);
		}
		return output.ToString().Substring(start);
	}

	/// <summary>
	/// Quits as the player does, keeping the prefs file for the next start.
	/// </summary>
	public void Quit()
	{
		EngineLoop.SendApplicationQuit();
		EngineLoop.Reset();
	}

	public void Dispose()
	{
		Quit();
	}
}
