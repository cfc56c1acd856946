// Stand-in for the device vibration plug-in: prints the vibration it would play.
using System;

public static class LLVibrationManager
{
	public static void PlayVibration(VibrationType type)
	{
		Console.WriteLine("vibration: " + type);
	}
}
