/*
 * Turns the JSON reply of P1Sign into five get-only strings: certificate data, serial number,
 * signed data, subject and issuer.
 */
using Newtonsoft.Json.Linq;
using static ralmelia.Utils.JsonUtils;

namespace dss_api.API
{
	public class P1SginResp : ralmelia.API.SsJsonResp
	{
		public P1SginResp(string jsonStr):base(jsonStr)
		{
			// base(jsonStr) runs before this body, so Jo is already set up here; note the JSON key
			// is certSN, not certSn.
			this.CertData = GetValueOrSetNull<string>(Jo, "certData");
			this.CertSn = GetValueOrSetNull<string>(Jo, "certSN");
			this.SignedData = GetValueOrSetNull<string>(Jo, "signedData");
			this.CertSubject = GetValueOrSetNull<string>(Jo, "certSubject");
			this.CertIssuer= GetValueOrSetNull<string>(Jo, "certIssuer");
		}

		public string CertSubject { get; }
		public string CertSn { get;}
		public string SignedData { get;}
		public string CertData { get; }

		public string CertIssuer { get; }
	}
}
