/*
 * Turns typed lines into actions on the running game: the first word picks a tk2d button press,
 * running EngineLoop for a time, a back or debug GUI press, printing the visible state, or the
 * LLGPGSSettings pre-build step. Each press steps at least one frame so its effect is visible to
 * the next command. Execute returns false on quit or once EngineLoop has a quit request.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEditor;
using UnityEngine;

/// <summary>
/// The player's typed commands: presses buttons, runs frames and prints what the screen shows.
/// </summary>
public class Commands
{
	private readonly TextWriter output;

	public Commands(TextWriter output)
	{
		this.output = output;
	}

	/// <summary>
	/// Runs one command line; false once the game should stop.
	/// </summary>
	public bool Execute(string line)
	{
		// Only spaces separate words, and runs of them collapse, so "tap  play 2" equals "tap play
		// 2", while a tab inside the line stays part of a word.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string argument = words.Length > 1 ? words[1] : null;
		switch (words[0])
		{
			case "tap":
			case "down":
			case "up":
				// The optional third word is the 1-based match among same-named active buttons,
				// e.g. "tap play 2" presses the second one.
				Press(words[0], argument, words.Length > 2 ? int.Parse(words[2]) : 1);
				break;
			case "wait":
				// The invariant culture makes "0.5" parse with a dot as the decimal separator
				// whatever the machine's locale.
				EngineLoop.Run(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			case "back":
				EngineLoop.PressBack();
				EngineLoop.Step();
				break;
			case "gui":
				// Every word after gui is joined back with single spaces, so a label with spaces
				// can be named, but one with double spaces cannot.
				EngineLoop.PressGUI(string.Join(" ", words.Skip(1)));
				// The frame of the press, then one that draws the buttons with their new values.
				EngineLoop.Step();
				EngineLoop.Step();
				break;
			case "show":
				Show();
				break;
			case "prebuild":
				Prebuild(argument);
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		return !EngineLoop.QuitRequested;
	}

	private void Press(string action, string name, int number)
	{
		tk2dUIItem item = FindActive<tk2dUIItem>(name, number);
		if (item == null)
		{
			output.WriteLine("no active button " + name + (number > 1 ? " " + number : ""));
			return;
		}
		if (action == "down")
		{
			item.SimulateDown();
		}
		else if (action == "up")
		{
			item.SimulateUp();
		}
		else
		{
			item.SimulateClick();
		}
		EngineLoop.Step();
	}

	/// <summary>
	/// The number-th active object named name, in scene order, that holds a T.
	/// </summary>
	public static T FindActive<T>(string name, int number = 1) where T : Component
	{
		// Matches whole object names among active-in-hierarchy objects; a number of 1 or less
		// takes the first match, since Skip ignores counts below one.
		return UnityEngine.Object.FindObjectsOfType<T>()
			.Where(c => c.gameObject.name == name && c.gameObject.activeInHierarchy)
			.Skip(number - 1).FirstOrDefault();
	}

	private void Show()
	{
		output.WriteLine("state: " + GameManager.Instance.CurrentGameState);
		GUIScreen screen = GUIScreenManager.Instance.ActiveScreen;
		output.WriteLine("screen: " + (screen != null ? screen.Type.ToString() : "None"));
		GUIPopup popup = GUIManager.ActivePopup;
		output.WriteLine("popup: " + (popup != null ? popup.TypePopup.ToString() : "None"));
		output.WriteLine("coins: " + ProgressManager.Instance.Coins);
		Level level = LevelManager.Instance.CurrentLevel;
		// The current level must exist here, as its score and bullets are read without a check.
		output.WriteLine("score: " + level.Score + "  best: " + ProgressManager.Instance.BestScore + "  bullets: " + level.BulletsCount);
		MissionBase mission = MissionManager.Instance.CurrentMission;
		if (mission != null)
		{
			output.WriteLine("mission: " + mission.Type + " " + mission.CurrentGunType + " level " + mission.CurrentLevel + "  progress: " + mission.Progress + "/" + mission.NeedValue + "  stars: " + mission.GetCurrentStarCount() + " (saved " + mission.CurrentStarCount + ")");
		}
		foreach (tk2dTextMesh label in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>())
		{
			// Inactive labels and empty texts are left out, and line breaks become spaces so each
			// label prints on one line.
			if (label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
			{
				output.WriteLine("  " + label.gameObject.name + ": " + label.text.Replace("\n", " "));
			}
		}
		foreach (string button in GUI.Drawn)
		{
			output.WriteLine("  debug button: " + button.Replace("\n", " "));
		}
		foreach (IGrouping<string, LLNotificationManager.LocalNotification> reminders in LLNotificationManager.Scheduled.GroupBy(n => n.Key))
		{
			// Reminders are grouped by key, and each group prints its size and the one with the
			// earliest fire date.
			LLNotificationManager.LocalNotification next = reminders.OrderBy(n => n.FireDate).First();
			output.WriteLine("reminders: " + reminders.Key + " x" + reminders.Count() + ", next " + next.FireDate.ToString("yyyy-MM-dd HH:mm") + ": " + next.Body);
		}
	}

	private void Prebuild(string appId)
	{
		// With no argument the app id is set to an empty string rather than left as it was.
		ScriptableSingleton<LLGPGSSettings>.Instance.appId = appId ?? string.Empty;
		ScriptableSingleton<LLGPGSSettings>.Instance.MakePreProcessBuildActions();
		foreach (AndroidGradleElement element in LLGPGSSettings.AndroidSettings.AndroidGradleElements)
		{
			output.WriteLine("gradle " + element.Type + ": " + element.Text);
		}
		foreach (AndroidManifestElement element in LLGPGSSettings.AndroidSettings.AndroidManifestElements)
		{
			output.WriteLine("manifest " + element.Parent + ": " + element.Text);
		}
	}
}
