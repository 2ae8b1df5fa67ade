/*
 * Collects the inputs for a PKCS#1-style signature and exposes them as five string fields. The
 * format is fixed, so only the algorithm, hash, certificate code and source data vary between
 * requests.
 */
using System;
using System.Collections.Generic;
using ralmelia.API;
using Newtonsoft.Json.Linq;

namespace dss_api.API
{
	public class P1SignReq : ISsApiReq
	{
		/// <summary>
		/// This constant has the same name as its type, but typeof(SignFormat) still means the enum
		/// type, so signMethod becomes the member name Pkcs1Base64.
		/// </summary>
		private const SignFormat SignFormat = ralmelia.API.SignFormat.Pkcs1Base64;
		private readonly string _certCode;
		private readonly HashAlgo _hashAlgo;
		private readonly SignAlgo _signAlgo;
		private readonly string _srcData;

		public P1SignReq(
			SignAlgo signAlgo,
			HashAlgo hashAlgo,
			string certCode,
			string srcData)
		{
			this._srcData = srcData;
			this._certCode = certCode;

			this._hashAlgo = hashAlgo;
			this._signAlgo = signAlgo;
		}


		public IEnumerable<KeyValuePair<string, string>> StringContentMap()
		{
			

			// All keys are distinct, so the initializer's Add calls cannot clash; an enum value
			// outside its type gives a null name.
			Dictionary<string, string> map = new Dictionary<string, string>{
				
				{ "signMethod", System.Enum.GetName(typeof(SignFormat),SignFormat) },
				{ "srcData", _srcData },
				{ "hashAlgo", System.Enum.GetName(typeof(HashAlgo), _hashAlgo) },
				{ "certCode", _certCode },
				{ "asymAlgo", System.Enum.GetName(typeof(SignAlgo), _signAlgo) }
			};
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
