// Stand-in for the native side of the SDK plugins (SOOMLA, the ad networks): the native code of a
// plugin answers later, and its message reaches the scripts on the main thread in a following frame
// (Unity's UnitySendMessage to the plugin's own GameObject). The stand-ins post their callbacks
// here; they run in this object's next Update, in the order they were posted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIns
{
	public class ServiceCallbacks : MonoBehaviour
	{
		static ServiceCallbacks runner;
		readonly List<Action> queue = new List<Action>();

		/// <summary>Runs the callback at the next frame.</summary>
		public static void Post(Action callback)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("ServiceCallbacks");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<ServiceCallbacks>();
			}
			runner.queue.Add(callback);
		}

		void Update()
		{
			// Callbacks posted while these run wait for the next frame.
			int due = queue.Count;
			while (due-- > 0 && queue.Count > 0)
			{
				Action callback = queue[0];
				queue.RemoveAt(0);
				callback();
			}
		}
	}
}
