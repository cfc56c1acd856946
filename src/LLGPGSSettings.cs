/*
 * Editor settings asset for Google Play Games that stores the app id and web client id and keeps
 * Android Gradle dependencies and a manifest meta-data entry in an LLSettingsBase. Before a build,
 * MakePreProcessBuildActions reloads those start arrays, rebuilds the elements from them and then
 * passes the app id to every manifest entry.
 */
using UnityEngine;
using UnityEditor;

[CreateAssetMenu(fileName = "LLGPGSSettings")]
public class LLGPGSSettings : ScriptableSingleton<LLGPGSSettings>
{
	[Header ("App id")] public string appId = string.Empty;
	[Header ("Web client id (optionaly)")] public string webClientId = string.Empty;

	// ANDROID SETTINGS
	public LLSettingsBase androidSettings = new LLSettingsBase(dependenciesGradleElements, new string[]{}, androidManifestElements);
	/// <summary>
	/// Static fields are initialized before any instance exists, so the androidSettings field
	/// initializer above already sees these arrays.
	/// </summary>
	static string[] dependenciesGradleElements = new string[] {
		"compile 'com.google.android.gms:play-services-auth:**GOOGLE**'",
		"compile 'com.google.android.gms:play-services-games:**GOOGLE**'",
		"compile 'com.android.support:support-fragment:**SUPPORT_V7**'"
	};
	static AndroidManifestElement[] androidManifestElements = new AndroidManifestElement[]
	{
		new AndroidManifestElement(AndroidManifestParent.Application, "<meta-data \n\tandroid:name=\"com.google.android.gms.games.APP_ID\" \n\tandroid:value=\"{0}\" />")
	};

	/// <summary>
	/// LLSettingsBase is a struct, so this returns a copy, and setters called on it do not change
	/// the stored settings.
	/// </summary>
	public static LLSettingsBase AndroidSettings { get{return ScriptableSingleton<LLGPGSSettings>.Instance.androidSettings;} }
	public static string AppId() { return ScriptableSingleton<LLGPGSSettings>.Instance.appId; }
	public static string WebClientId() { return ScriptableSingleton<LLGPGSSettings>.Instance.webClientId; }

	public void MakePreProcessBuildActions() {
			ScriptableSingleton<LLGPGSSettings>.Instance.androidSettings.SetDependenciesStrings(dependenciesGradleElements, new string[]{});
		ScriptableSingleton<LLGPGSSettings>.Instance.androidSettings.SetStartManifestArrays(androidManifestElements);
		ScriptableSingleton<LLGPGSSettings>.Instance.androidSettings.SetupAndroidElements();
		ScriptableSingleton<LLGPGSSettings>.Instance.androidSettings.SetKeysToManifest(AppId());
	}
}
