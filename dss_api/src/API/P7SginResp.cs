/*
 * Copies five string fields from the sign endpoint's JSON reply into read-only properties, all set
 * once in the constructor, so a reply object never changes after it is built.
 */
using ralmelia.Utils;
using Newtonsoft.Json.Linq;
using static ralmelia.Utils.JsonUtils;

namespace dss_api.API
{
	/// <summary>
	/// Parsed PKCS#7 sign reply; every field is null when missing from the JSON.
	/// </summary>
	public class P7SginResp : ralmelia.API.SsJsonResp
	{
		public P7SginResp(string jsonStr) : base(jsonStr)
		{
			this.CertSubject = GetValueOrSetNull<string>(Jo, "certSubject");
			// The JSON key here is "certSN", with a capital SN, unlike the property name CertSn.
			this.CertSn = GetValueOrSetNull<string>(Jo, "certSN");
			this.SignedData = GetValueOrSetNull<string>(Jo, "signedData");
			this.CertData = GetValueOrSetNull<string>(Jo, "certData");
			this.CertIssuer = GetValueOrSetNull<string>(Jo, "certIssuer");
		}

		public string CertSubject { get; }
		public string CertSn { get; }
		public string SignedData { get; }
		public string CertData { get; }
		public string CertIssuer { get; }
	}
}
