/*
 * Holds a signing algorithm and certificate data and supplies them as two string fields; it
 * supplies no byte body and no query parameters.
 */
using System;
using System.Collections.Generic;
using ralmelia.API;

namespace dss_api.API
{
	public class CertVerifyReq : ISsApiReq
	{
		private readonly SignAlgo _signAlgo;
		private readonly String _certData;

		public CertVerifyReq(
			SignAlgo signAlgo, 
			String certData)
		{
			this._signAlgo = signAlgo;
			this._certData = certData;
		}

		public IEnumerable<KeyValuePair<string, string>> StringContentMap()
		{
			// asymAlgo is the enum member name from Enum.GetName, which is null for a value
			// outside SignAlgo; certData is passed on unchanged, even if null.
			Dictionary<String, String> map = new Dictionary<string, string>
			{
				{
					"asymAlgo",
					Enum.GetName(typeof(SignAlgo), _signAlgo)
				},
				{
					"certData",
					this._certData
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
