// Stand-in for the Android bridge plug-in: the scene object that owns the callbacks delayed through the scheduler.
using UnityEngine;

public static class LLAndroidJavaCallback
{
	public class AndroidJavaProxyCallback : MonoBehaviour
	{
		private static AndroidJavaProxyCallback instance;

		public static AndroidJavaProxyCallback dummyObject
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("AndroidJavaProxyCallback").AddComponent<AndroidJavaProxyCallback>();
				}
				return instance;
			}
		}
	}
}
