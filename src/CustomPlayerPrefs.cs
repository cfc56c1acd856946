/*
 * Wraps PlayerPrefs with typed getters and setters. Every setter stores its value and then passes
 * isSave to the private Save helper, so a run of writes can flush to disk once, on the last call.
 * Getters never write and hand back the given default when nothing usable is stored.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs. Bools are kept as 0/1 ints and dates as binary ticks in a string;
/// isSave writes the prefs to disk at once.
/// </summary>
public static class CustomPlayerPrefs
{
	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value, bool isSave = false)
	{
		PlayerPrefs.SetInt(key, value);
		Save(isSave);
	}

	public static bool GetBool(string key, bool defaultValue = false)
	{
		// Any nonzero int reads as true, so a stored 2 returns true; a missing key yields
		// defaultValue mapped through 1 or 0.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value, bool isSave = false)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		Save(isSave);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value, bool isSave = false)
	{
		PlayerPrefs.SetString(key, value);
		Save(isSave);
	}

	public static DateTime GetDateTime(string key, DateTime defaultValue)
	{
		long binary;
		// A missing key or a text that is not a whole number falls back to defaultValue; the
		// invariant culture keeps the format the same on every device locale.
		if (long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out binary))
		{
			return DateTime.FromBinary(binary);
		}

		return defaultValue;
	}

	public static void SetDateTime(string key, DateTime value, bool isSave = false)
	{
		// ToBinary keeps the DateTime Kind, so FromBinary restores a local or UTC value as it was
		// saved.
		PlayerPrefs.SetString(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
		Save(isSave);
	}

	private static void Save(bool isSave)
	{
		if (isSave)
		{
			PlayerPrefs.Save();
		}
	}
}
