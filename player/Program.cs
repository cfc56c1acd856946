using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene as Unity loads it, then runs the frame loop on the typed commands.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Commands commands = new Commands(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null && commands.Execute(line))
		{
		}
		EngineLoop.SendApplicationQuit();
		// Unloading the scene disables and destroys every object, as Unity does on quit.
		EngineLoop.Reset();
	}
}
