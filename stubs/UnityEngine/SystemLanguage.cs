// Stand-in for the Unity engine: SystemLanguage.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English
	}
}
