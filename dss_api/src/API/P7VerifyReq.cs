/*
 * Carries a P7 verification request: a fixed format, the signing algorithm, signed data and source
 * data. Unlike P1VerifyReq, it has no hash algorithm or certificate fields.
 */
using System;
using System.Collections.Generic;
using ralmelia.API;

namespace dss_api.API
{
	public class P7VerifyReq : ISsApiReq
	{
		private const SignFormat SignFormat = ralmelia.API.SignFormat.P7Base64;
		private readonly SignAlgo _signAlgo;
		private readonly string _signedData;
		private readonly string _srcData;

		public P7VerifyReq(
			SignAlgo signAlgo,
			string srcData,
			string signedData)
		{
			this._srcData = srcData;
			this._signedData = signedData;

			this._signAlgo = signAlgo;
		}


		public IEnumerable<KeyValuePair<string, string>> StringContentMap()
		{
			// The srcData key is always present, even when its value is null, as it is from
			// SOF_VerifySignedDataByP7; SOF_VerifyDetachSignedData fills it with the original
			// data.
			Dictionary<string, string> map = new Dictionary<string, string>
			{
				{
					"signMethod",
					System.Enum.GetName(typeof(SignFormat), SignFormat)
				},
				{
					"signedData",
					_signedData
				},
				{
					"srcData",
					this._srcData
				},
				{
					"asymAlgo",
					System.Enum.GetName(typeof(SignAlgo), _signAlgo)
				}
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
