// Stand-in for the Unity engine: Analytics events and remote settings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName)
		{
			CustomEvent(customEventName, null);
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string parameters = eventData == null ? string.Empty : string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value));
			Console.Error.WriteLine("analytics: " + customEventName + " {" + parameters + "}");
		}
	}
}

namespace UnityEngine
{
	public static class RemoteSettings
	{
		public delegate void UpdatedEventHandler();

		public static event UpdatedEventHandler Updated;

		/// <summary>
		/// Unity raises Updated once the settings have loaded after the start.
		/// </summary>
		internal static void RaiseUpdated()
		{
			if (Updated != null)
			{
				Updated();
			}
		}
	}
}
