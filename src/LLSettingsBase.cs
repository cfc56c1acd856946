/*
 * Serializable struct holding Android Gradle and manifest elements, either built from start arrays
 * supplied in code or edited in the inspector. The start arrays are not serialized, so callers set
 * them through SetDependenciesStrings and SetStartManifestArrays before SetupAndroidElements,
 * which replaces the edited elements with the start ones wherever the matching flag is set.
 */
using System.Collections.Generic;

[System.Serializable]
public struct LLSettingsBase
{
#pragma warning disable 0414
	[UnityEngine.SerializeField] [UnityEngine.Header("Manifest")]
	bool isUseStartManifestElements;
	[UnityEngine.SerializeField]
	AndroidManifestElement[] androidManifestElements;

	[UnityEngine.SerializeField] [UnityEngine.Header("Gradle")]
	bool isUseStartGradleElements;
	[UnityEngine.SerializeField]
	AndroidGradleElement[] androidGradleElements;

	/// <summary>
	/// These are private without SerializeField, so Unity does not save them, and after the asset
	/// loads they stay null until set again.
	/// </summary>
	string[] dependenciesGradleElements;
	string[] repositoriesGradleElements;

	AndroidManifestElement[] startAndroidManifestElements;
#pragma warning restore

	public LLSettingsBase (string[] dependenciesGradle, string[] repositoriesGradle, AndroidManifestElement[] manifestElements = null)
	{
		// Assigning the default value first makes every field definitely assigned, so the instance
		// methods below may be called.
		this = new LLSettingsBase();
		SetDependenciesStrings(dependenciesGradle, repositoriesGradle);
		SetStartManifestArrays(manifestElements);

		isUseStartGradleElements = true;
		isUseStartManifestElements = true;

		androidGradleElements = GetStartGradleElements();
		androidManifestElements = manifestElements;
	}

	public AndroidGradleElement[] AndroidGradleElements { get { return androidGradleElements; } }
	public AndroidManifestElement[] AndroidManifestElements { get { return androidManifestElements; } }

	public void SetupAndroidElements()
	{
		if(isUseStartGradleElements)
			androidGradleElements = GetStartGradleElements();

		if(isUseStartManifestElements)
			androidManifestElements = startAndroidManifestElements;
	}

	public void SetKeysToManifest(params string[] keys)
	{
		if(androidManifestElements != null && androidManifestElements.Length > 0)
			foreach(AndroidManifestElement element in androidManifestElements)
				element.SetValues(keys);
	}

	public void SetDependenciesStrings(string[] dependenciesGradle, string[] repositoriesGradle) {
		dependenciesGradleElements = dependenciesGradle;
		repositoriesGradleElements = repositoriesGradle;
	}

	public void SetStartManifestArrays(AndroidManifestElement[] elements = null) {
		startAndroidManifestElements = elements;
	}

	/// <summary>
	/// Dependencies come first, then repositories, and a null array makes the foreach throw. For
	/// example, three dependency strings and an empty repository array give three Dependencies
	/// elements.
	/// </summary>
	private AndroidGradleElement[] GetStartGradleElements()
	{
		List<AndroidGradleElement> list = new List<AndroidGradleElement>();

		foreach(string dependency in dependenciesGradleElements)
			list.Add(new AndroidGradleElement(AndroidGradleTagType.Dependencies, dependency));

		foreach(string repository in repositoriesGradleElements)
			list.Add(new AndroidGradleElement(AndroidGradleTagType.Repositories, repository));

		return list.ToArray();
	}
}
