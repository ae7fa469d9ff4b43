/*
 * Forwards in-app purchase requests to native code. On iPhone it calls the __Internal entry points
 * declared here, and on Android it makes static calls on NativeController's AndroidPurchaseUtils
 * when that object exists; on any other platform nothing is sent. Each request method first stores
 * its result and error delegates on NativeController.Instance, then issues the native call.
 */
using System.Collections.Generic;
using LF.Native;
using Newtonsoft.Json;
using UnityEngine;

namespace LF.Unity
{
	public class InAppPurchase : MonoBehaviour
	{
		[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_fetchProducts")]
		static extern void _fetchProducts(string strategyId);

		[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_buy")]
		static extern void _buy(string pruductId);

		[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_restorePruchased")]
		static extern void _restorePruchased();

		[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_getRenewInfos")]
		static extern void _getRenewInfos(string strategyIdsJson);


		/// <summary>
		/// Only Android receives an Init call; on iPhone nothing happens here.
		/// </summary>
		public void Init()
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{

			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				// A null AndroidPurchaseUtils turns every Android call in this class into a silent
				// no-op.
				if (NativeController.Instance.AndroidPurchaseUtils != null)
				{
					NativeController.Instance.AndroidPurchaseUtils.CallStatic("Init");
				}
			}
		}

		public void FetchProducts(string strategyId, IAPDelegate.DidFetchProducts didFetchPruducts = null,
			IAPDelegate.DidError didError = null)
		{
			// Delegates are single slots, and didErrorDelegate is shared by every request, so each
			// new call replaces the error handler set by any earlier one.
			NativeController.Instance.didFetchProductsDelegate = didFetchPruducts;
			NativeController.Instance.didErrorDelegate = didError;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				_fetchProducts(strategyId);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				if (NativeController.Instance.AndroidPurchaseUtils != null)
				{
					NativeController.Instance.AndroidPurchaseUtils.CallStatic("fetchProducts", strategyId);
				}
			}
		}

		/// <summary>
		/// productType is passed only on Android; the iPhone entry point takes the product id
		/// alone.
		/// </summary>
		public void Buy(string productId, string productType, IAPDelegate.DidBuy didBuy = null,
			IAPDelegate.DidError didError= null)
		{
			NativeController.Instance.didBuyDelegate = didBuy;
			NativeController.Instance.didErrorDelegate = didError;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				_buy(productId);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				if (NativeController.Instance.AndroidPurchaseUtils != null)
				{
					NativeController.Instance.AndroidPurchaseUtils.CallStatic("buy", productId, productType);
				}
			}
		}

		public void RestorePruchased(IAPDelegate.DidRestorePurchased didRestorePurchased = null,
			IAPDelegate.DidError didError = null)
		{
			// Passing null, the default, clears any previously stored restore or error delegate.
			NativeController.Instance.didRestorePurchasedDelegate = didRestorePurchased;
			NativeController.Instance.didErrorDelegate = didError;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				_restorePruchased();
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				if (NativeController.Instance.AndroidPurchaseUtils != null)
				{
					NativeController.Instance.AndroidPurchaseUtils.CallStatic("restorePurchased");
				}
			}
		}
		
		public void GetRenewInfos(List<string> strategyIds, IAPDelegate.DidGetRenewInfos didGetRenewInfos = null,
			IAPDelegate.DidError didError = null)
		{
			NativeController.Instance.didGetRenewInfosDelegate = didGetRenewInfos;
			NativeController.Instance.didErrorDelegate = didError;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// The id list is sent as a JSON array string, such as ["a","b"].
				_getRenewInfos(JsonConvert.SerializeObject(strategyIds));
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				if (NativeController.Instance.AndroidPurchaseUtils != null)
				{
					NativeController.Instance.AndroidPurchaseUtils.CallStatic("getRenewInfos", JsonConvert.SerializeObject(strategyIds));
				}
			}
		}
	}
}
