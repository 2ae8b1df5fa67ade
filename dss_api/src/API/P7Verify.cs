/*
 * Sends a P7VerifyReq to api/signVerify and builds a P7VerifyResp, which exposes srcData from the
 * reply.
 */
using ralmelia.API;

namespace dss_api.API
{
	public class P7Verify : DssBaseApi
	{
		internal P7Verify(ISsApiSdkConfig config, P7VerifyReq p7VerifyReq):base(config, p7VerifyReq)
		{
		}

		protected override string GetPath()
		{
			return "api/signVerify";
		}

		public override SsApiResp GetApiResp()
		{
			return new P7VerifyResp(GetStrResp());
		}
	}
}
