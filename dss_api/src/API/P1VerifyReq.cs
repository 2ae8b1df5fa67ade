/*
 * Packs a PKCS#1-style verification request: a fixed signature format, algorithms, source and
 * signed data, plus a certificate given as data, as a code, or both.
 */
using System;
using System.Collections.Generic;
using ralmelia.API;

namespace dss_api.API
{
	public class P1VerifyReq : ISsApiReq
	{
		private const SignFormat SignFormat = ralmelia.API.SignFormat.Pkcs1Base64;
		private readonly string _certCode;
		private readonly string _certData;
		private readonly HashAlgo _hashAlgo;
		private readonly SignAlgo _signAlgo;
		private readonly string _signedData;
		private readonly string _srcData;

		public P1VerifyReq(
			SignAlgo signAlgo,
			HashAlgo hashAlgo,
			string certCode,
			string certData,
			string srcData,
			string signedData)
		{
			this._srcData = srcData;
			this._signedData = signedData;
			this._hashAlgo = hashAlgo;
			this._signAlgo = signAlgo;
			this._certCode = certCode;
			this._certData = certData;
		}


		public IEnumerable<KeyValuePair<string, string>> StringContentMap()
		{
			// signMethod always comes from the constant Pkcs1Base64; the five fixed keys are set
			// first and the certificate keys are added after them.
			Dictionary<string, string> map = new Dictionary<string, string>
			{
				{
					"signMethod",
					Enum.GetName(typeof(SignFormat), SignFormat)
				},
				{
					"hashAlgo",
					Enum.GetName(typeof(HashAlgo), _hashAlgo)
				},
				{
					"asymAlgo",
					Enum.GetName(typeof(SignAlgo), _signAlgo)
				},
				{
					"signedData",
					_signedData
				},
				{
					"srcData",
					this._srcData
				}
			};

			// Certificate data takes precedence: when certData is non-empty it is sent, and
			// certCode follows only if it is also non-empty; otherwise certCode is sent as it is,
			// even null or empty. Example: certData "" with certCode "c1" sends only certCode;
			// certData "x" with certCode null sends only certData.
			if (!string.IsNullOrEmpty(this._certData))
			{
				map.Add("certData", _certData);
				if (!string.IsNullOrEmpty(this._certCode))
				{
					map.Add("certCode", _certCode);
				}
			}
			else
			{
				map.Add("certCode", _certCode);
			}

			return map;
		}


		public byte[] ByteContent()
		{
			return null;
		}

		public IEnumerable<KeyValuePair<string, string>> QueryParemtersMap()
		{
			return null;
		}
	}
}
