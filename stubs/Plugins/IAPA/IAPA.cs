// Stand-in for the IAPA purchase-analytics plug-in: calls are accepted and printed.
using UnityEngine;

namespace IAPA
{
	public static class IAPA
	{
		public static void Init()
		{
			Debug.Log("IAPA initialised");
		}

		public static void SendWithVerificationAndroid(string productId, float amount, string orderId, string signature)
		{
			Debug.Log("IAPA purchase " + productId + " " + amount + " order " + orderId);
		}
	}
}
