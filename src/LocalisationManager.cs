using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Texts by key for the system language. Each language's textAsset holds one JSON object of key
/// to text; the first asset is used when no asset lists the system language.
/// </summary>
public class LocalisationManager : SingletonMonoBehaviour<LocalisationManager>
{
	[SerializeField]
	private List<LanguageAsset> languageAssets = new List<LanguageAsset>();

	private Dictionary<string, string> texts;

	/// <summary>
	/// Loaded on first use, since other managers ask for texts in their own Awake.
	/// </summary>
	private Dictionary<string, string> Texts
	{
		get
		{
			if (texts == null)
			{
				LanguageAsset asset = languageAssets.Find(item => item.languages.Contains(Application.systemLanguage));
				if (asset.textAsset == null)
				{
					asset = languageAssets[0];
				}
				texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.textAsset.text);
			}
			return texts;
		}
	}

	/// <summary>
	/// A key with no text is returned as it is.
	/// </summary>
	public string GetTextByKey(string key)
	{
		string text;
		if (Texts.TryGetValue(key, out text))
		{
			return text;
		}

		CustomDebug.LogWarning("missing text : " + key);
		return key;
	}

	/// <summary>
	/// The text for source when source is a known key, otherwise source itself.
	/// </summary>
	public static string LocalizedStringOrSource(string source)
	{
		string text;
		if (Instance != null && Instance.Texts.TryGetValue(source, out text))
		{
			return text;
		}
		return source;
	}
}
