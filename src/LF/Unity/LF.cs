using UnityEngine;
using LF.Native;
using LF.Unity;
using Newtonsoft.Json;

namespace LF.Unity
{
	public class LF : MonoBehaviour
	{
		public static InterstitialAd InterstitialAd = null;
		public static RewardVideoAd RewardVideoAd = null;
		public static ExitAd ExitAd = null;
		public static EventTracker EventTracker = null;
		public static InAppPurchase InAppPurchase = null;
		public static Banner Banner = null;
		public static NativeAd NativeAd = null;
		public static TimingReward TimingReward = null;
		public static AppGuide AppGuide = null;
		public static Feedback Feedback = null;
		
		private static bool _isInitialized = false;

		public static bool isInitialized
		{
			get
			{
				return _isInitialized;
			}
		}

		private const string version = "2.1.5";

		public static string Version
		{
			get
			{
				return version;
			}
		}

#if UNITY_IPHONE
		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_init")]
		static extern void _init(string settingStr);
#elif UNITY_ANDROID

#endif

		public static void Init ()
		{
			if (!LF._isInitialized)
			{
				string goName = typeof(LF).Name;
				
				GameObject LFGO = GameObject.Find (goName);

				if (!LFGO)
				{
					LFGO = new GameObject (goName);
					LFGO.AddComponent<LF> ();
					InterstitialAd = LFGO.AddComponent<InterstitialAd>();
					RewardVideoAd = LFGO.AddComponent<RewardVideoAd>();
					ExitAd = LFGO.AddComponent<ExitAd>();
					EventTracker = LFGO.AddComponent<EventTracker>();
					InAppPurchase = LFGO.AddComponent<InAppPurchase>();
					Banner = LFGO.AddComponent<Banner>();
					NativeAd = LFGO.AddComponent<NativeAd>();
					TimingReward = LFGO.AddComponent<TimingReward>();
					AppGuide = LFGO.AddComponent<AppGuide>();
					Feedback = LFGO.AddComponent<Feedback>();
					NativeController.Start (LFGO.transform);

					Object.DontDestroyOnLoad (LFGO);
				}

				LF._isInitialized = true;

				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{

				}
				else if (Application.platform == RuntimePlatform.Android)
				{
				}
			}
		}

		void Start ()
		{
			Debug.Log("LF SDK begin init");
		}

		void Update ()
		{

		}
	}
}
