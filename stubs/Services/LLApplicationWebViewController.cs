// Stand-in for the in-app web view plug-in: prints the page it would open.
using System;

public static class LLApplicationWebViewController
{
	public static void ShowUrlInApplication(string url, string title)
	{
		Console.WriteLine("webview: " + url);
	}
}
