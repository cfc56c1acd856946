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
		PrefsFile = prefsFile ?? NewPrefsFile();
		Environment.SetEnvironmentVariable("GAME_PREFS_FILE", PrefsFile);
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
	/// A prefs file saved by a player who has shot and played battleCount rounds with the given
	/// best score, which is what the menu asks before it shows its bottom buttons, and who has
	/// claimed today's gift.
	/// </summary>
	public static string SavedProgress(int battleCount, int bestScore)
	{
		string file = NewPrefsFile();
		File.WriteAllText(file, "{\"ints\":{\"was_one_shoot_game\":1,\"battle_count\":" + battleCount + ",\"best_score_key\":" + bestScore + "},"
			+ "\"strings\":{\"last_gift_date\":\"" + DateTime.Now.ToBinary() + "\",\"last_free_chest_date\":\"" + DateTime.Now.AddHours(-4).ToBinary() + "\"}}");
		return file;
	}

	private static string NewPrefsFile()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
	}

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
