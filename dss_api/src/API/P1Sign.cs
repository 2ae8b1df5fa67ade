/*
 * Sends a P1SignReq to api/sign and builds a P1SginResp from the string reply, exposing the
 * signature fields.
 */
using ralmelia.API;

namespace dss_api.API
{
	public class P1Sign : DssBaseApi
	{
		internal P1Sign(ISsApiSdkConfig config, P1SignReq p1SignReq):base(config, p1SignReq)
		{
		}

		protected override string GetPath()
		{
			return "api/sign";
		}

		public override SsApiResp GetApiResp()
		{
			return new P1SginResp(GetStrResp());
		}
	}
}
