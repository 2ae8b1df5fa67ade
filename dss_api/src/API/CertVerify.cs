/*
 * Sends a CertVerifyReq to the api/validateCert path and wraps the string reply in a plain
 * SsJsonResp.
 */
using ralmelia.API;

namespace dss_api.API
{
	public class CertVerify : DssBaseApi
	{
		internal CertVerify(ISsApiSdkConfig config, CertVerifyReq certVerifyReq):base(config, certVerifyReq)
		{
		}

		protected override string GetPath()
		{
			return "api/validateCert";
		}

		public override SsApiResp GetApiResp()
		{
			return new SsJsonResp(GetStrResp());
		}
	}
}
