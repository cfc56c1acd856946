/*
 * Inspector data tying a list of system languages to one named language's font and text assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct LanguageAsset
{
	public List<SystemLanguage> languages;
	public TextAsset fontsAsset;
	public TextAsset textAsset;
	public string languageName;
}
