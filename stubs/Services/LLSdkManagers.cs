// Stand-in for the analytics, tracker and remote-settings SDK wrappers: each call prints one line; remote settings hold nothing.
using System;

public static class LLFirebaseManager
{
	public static void Initialize()
	{
		Console.WriteLine("firebase: initialize");
	}

	public static string GetRemoteSettingsString(string key)
	{
		return "";
	}
}

public static class LLAppsflyerManager
{
	public static void Initialize()
	{
		Console.WriteLine("appsflyer: initialize");
	}

	public static void LogEvent(string eventName)
	{
		Console.WriteLine("appsflyer: " + eventName);
	}
}

public static class LLTenjinManager
{
	public static void Initialize()
	{
		Console.WriteLine("tenjin: initialize");
	}

	public static void LogEvent(string eventName)
	{
		Console.WriteLine("tenjin: " + eventName);
	}
}

public static class LLTapjoyManager
{
	public static void Initialize()
	{
		Console.WriteLine("tapjoy: initialize");
	}
}

public static class LLFacebookManager
{
	public static void Initialize()
	{
		Console.WriteLine("facebook: initialize");
	}
}

public static class LLFabricManager
{
	public static void Initialize()
	{
		Console.WriteLine("fabric: initialize");
	}
}
