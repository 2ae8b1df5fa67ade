/*
 * Wraps a P7 verification reply and exposes its srcData field as a get-only string set in the
 * constructor.
 */
using Newtonsoft.Json.Linq;
using static ralmelia.Utils.JsonUtils;

namespace dss_api.API
{
	public class P7VerifyResp : ralmelia.API.SsJsonResp
	{
		public P7VerifyResp(string jsonStr):base(jsonStr)
		{
			SrcData = GetValueOrSetNull<string>(Jo, "srcData");
		}

		public string SrcData { get; }
	}
}
