/*
 * Sends a P1VerifyReq to api/signVerify, the same path P7Verify uses, and wraps the reply in a
 * plain SsJsonResp.
 */
using ralmelia.API;

namespace dss_api.API
{
	public class P1Verify : DssBaseApi
	{
		internal P1Verify(ISsApiSdkConfig config, P1VerifyReq p1VerifyReq):base(config, p1VerifyReq)
		{
		}

		protected override string GetPath()
		{
			return "api/signVerify";
		}

		public override SsApiResp GetApiResp()
		{
			return new SsJsonResp(GetStrResp());
		}
	}
}
