/*
 * Sends a P7SignReq to api/sign, the path P1Sign also uses, and builds a P7SginResp from the
 * string reply.
 */
using ralmelia.API;

namespace dss_api.API
{
	public class P7Sign : DssBaseApi
	{

		internal P7Sign(ISsApiSdkConfig config,P7SignReq p7SignReq) :base(config,p7SignReq)
		{
			
		}
		


		protected override string GetPath()
		{
			return "api/sign";
		}

		public override SsApiResp GetApiResp()
		{
			return new P7SginResp(GetStrResp());
		}
	}
}
