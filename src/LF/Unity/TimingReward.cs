/*
 * Stores a single timing-reward callback on NativeController and, on iPhone only, passes the
 * strategy ids to native code as a JSON array.
 */
using LF.Native;
using Newtonsoft.Json;
using UnityEngine;

namespace LF.Unity
{
	public class TimingReward : MonoBehaviour
	{
		[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_registerTimingReward")]
		static extern void _registerTimingReward(string strategyIds);
		
		public void Register(string [] strategyIds, CommonDelegate.DidTimingReward didTimingReward)
		{
			// Each call replaces the previously stored callback, and Android gets nothing beyond
			// this.
			NativeController.Instance.didTimingReward = didTimingReward;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				_registerTimingReward(JsonConvert.SerializeObject(strategyIds));
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
			}
		}
	}
}
