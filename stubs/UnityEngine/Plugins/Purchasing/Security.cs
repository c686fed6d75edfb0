// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): the validator
// accepts only receipts that the stand-in store signed (GooglePlayTangle holds that store's key)
// for this application's bundle id; anything else throws an IAPSecurityException.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Facebook.MiniJSON;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string strMessage) : base(strMessage) { }
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; internal set; }
	}

	public static class GooglePlayTangle
	{
		public static byte[] Data() { return StandInStore.Key; }
	}

	public static class AppleTangle
	{
		/// <summary>
		/// Empty here; Unity IAP's generated AppleTangle yields Apple's root certificate.
		/// </summary>
		public static byte[] Data() { return new byte[0]; }
	}

	public class CrossPlatformValidator
	{
		readonly byte[] m_rGoogleKey;
		readonly string m_strBundleId;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			m_rGoogleKey = googlePublicKey;
			m_strBundleId = appBundleId;
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			Dictionary<string, object> rReceipt = Json.Deserialize(unityIAPReceipt) as Dictionary<string, object>;
			if (rReceipt == null || !Equals(rReceipt.GetValueOrDefault("Store"), GooglePlay.Name)) { throw new IAPSecurityException("Unknown store or malformed receipt"); }
			Dictionary<string, object> rPayload = Json.Deserialize(rReceipt.GetValueOrDefault("Payload") as string) as Dictionary<string, object>;
			string strData = rPayload?.GetValueOrDefault("json") as string, strSignature = rPayload?.GetValueOrDefault("signature") as string;
			// The signature is an HMAC-SHA256 keyed with the tangle bytes, unlike Unity IAP, which
			// checks an RSA signature against Google Play's public key.
			if (strData == null || strSignature != Convert.ToBase64String(HMACSHA256.HashData(m_rGoogleKey, Encoding.UTF8.GetBytes(strData))))
			{
				throw new IAPSecurityException("Invalid signature");
			}
			Dictionary<string, object> rData = (Dictionary<string, object>)Json.Deserialize(strData);
			if (!Equals(rData["packageName"], m_strBundleId)) { throw new IAPSecurityException("Invalid bundle id"); }
			return new IPurchaseReceipt[] { new GooglePlayReceipt { productID = (string)rData["productId"] } };
		}
	}
}
