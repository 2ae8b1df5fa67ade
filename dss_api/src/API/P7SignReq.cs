/*
 * Gathers the inputs for a P7 signature as six string fields. Besides the algorithm, hash,
 * certificate code and source data, the mode sets a withContent flag.
 */
using System;
using System.Collections.Generic;
using ralmelia.API;

namespace dss_api.API
{
	public class P7SignReq : ISsApiReq
	{
		/// <summary>
		/// The format is fixed, so signMethod is always the member name P7Base64.
		/// </summary>
		private const SignFormat SignFormat = ralmelia.API.SignFormat.P7Base64;
		private readonly string _certCode;
		private readonly HashAlgo _hashAlgo;
		private readonly P7Mode _mode;
		private readonly SignAlgo _signAlgo;
		private readonly string _srcData;

		public P7SignReq(
			SignAlgo signAlgo,
			HashAlgo hashAlgo,
			P7Mode mode,
			string certCode,
			string srcData)
		{
			this._srcData = srcData;
			this._certCode = certCode;
			
			this._hashAlgo = hashAlgo;
			this._signAlgo = signAlgo;
			this._mode = mode;
		}


		public IEnumerable<KeyValuePair<string, string>> StringContentMap()
		{
			// withContent is the text "true" only for P7Mode.Normal; any other mode, such as
			// Detach, sends "false". The other keys match P1SignReq, with withContent added.
			Dictionary<string, string> map = new Dictionary<string, string>
			{
				{
					"signMethod",
					System.Enum.GetName(typeof(SignFormat), SignFormat)
				},
				{ "srcData", _srcData },
				{
					"hashAlgo",
					System.Enum.GetName(typeof(HashAlgo), _hashAlgo)
				},
				{ "certCode", _certCode },
				{
					"asymAlgo",
					System.Enum.GetName(typeof(SignAlgo), _signAlgo)
				},
				{ "withContent", _mode == P7Mode.Normal ? "true" : "false" }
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
