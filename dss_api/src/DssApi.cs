/*
 * Offers one method per signing or verification service. Each method builds a request object from
 * its arguments and hands it, with the stored config, to a matching DssBaseApi subclass. It then
 * returns that subclass's GetApiResp result, cast to the concrete response type. The config is the
 * only state, and every call shares it.
 */
using System;
using dss_api.API;
using ralmelia.API;
using ralmelia.Utils;
using Newtonsoft.Json;
using static ralmelia.Utils.JsonUtils;

namespace dss_api
{
	public class DssApi
	{
		private readonly ISsApiSdkConfig _config;

		public DssApi(ISsApiSdkConfig config)
		{
			this._config = config;
		}

		/// <summary>
		/// Attached P7 signature: P7Mode.Normal makes the request send withContent "true".
		/// </summary>
		public P7SginResp SOF_SignDataByP7(SignAlgo signAlgo, HashAlgo hashAlgo, String certCode, String srcData)
		{
			
			P7SignReq p7SignReq = new P7SignReq(signAlgo,hashAlgo, P7Mode.Normal, certCode, srcData);
			P7Sign p7Sign = new P7Sign(_config, p7SignReq);
			return p7Sign.GetApiResp() as P7SginResp;
		}


		/// <summary>
		/// Same as SOF_SignDataByP7 except that P7Mode.Detach is used, so withContent is "false".
		/// </summary>
		public P7SginResp SOF_SignDetachData(
		SignAlgo signAlgo, 
		HashAlgo hashAlgo, 
		String certCode, 
			String srcData)
		{
			P7SignReq p7SignReq = new P7SignReq(signAlgo, hashAlgo, P7Mode.Detach, certCode, srcData);
			P7Sign p7Sign = new P7Sign(_config, p7SignReq);
			return p7Sign.GetApiResp() as P7SginResp;
		}

		public P1SginResp SOF_SignData(
		SignAlgo signAlgo, 
		HashAlgo hashAlgo, 
		String certCode, 
			String srcData)
		{

			P1SignReq p1SignReq = new P1SignReq(signAlgo,hashAlgo ,certCode, srcData);
			P1Sign p1Sign = new P1Sign(_config, p1SignReq);
			// P1Sign.GetApiResp builds a P1SginResp, so this cast returns that object and not
			// null.
			return p1Sign.GetApiResp() as P1SginResp;
		}



		public P7VerifyResp SOF_VerifySignedDataByP7(
			SignAlgo signAlgo, 
			String signedData)
		{
			// No source data is given, so the request maps srcData to null and sends only the
			// signed data.
			P7VerifyReq p7VerifyReq = new P7VerifyReq(signAlgo,null, signedData);
			P7Verify p7Verify = new P7Verify(_config, p7VerifyReq);
			return p7Verify.GetApiResp() as P7VerifyResp;
		}

		public P7VerifyResp SOF_VerifyDetachSignedData(
			SignAlgo signAlgo, 
			String srcData,
			String signedData)
		{
			P7VerifyReq p7VerifyReq = new P7VerifyReq(signAlgo,srcData, signedData);
			P7Verify p7Verify = new P7Verify(_config, p7VerifyReq);
			return p7Verify.GetApiResp() as P7VerifyResp;
		}


		public SsJsonResp SOF_VerifySignedData(
			SignAlgo signAlgo,
			HashAlgo hashAlgo, 
			String certCode, 
			String certData,
			String srcData,
			String signedData)
		{
			// The certificate may be named by certCode, by certData or by both; P1VerifyReq
			// decides which of the keys are sent.
			P1VerifyReq p1VerifyReq = new P1VerifyReq(signAlgo,hashAlgo, certCode, certData, srcData, signedData);
			P1Verify p1Verify = new P1Verify(_config, p1VerifyReq);
			return p1Verify.GetApiResp() as SsJsonResp;
		}



		public SsJsonResp SOF_ValidateCertificate(
			SignAlgo signAlgo, 
			String certData)
		{
			// signAlgo is sent as the asymAlgo field beside the certificate data.
			CertVerifyReq certVerifyReq = new CertVerifyReq(signAlgo,certData);
			CertVerify certVerify = new CertVerify(_config, certVerifyReq);
			return certVerify.GetApiResp() as SsJsonResp;
		}
	}
}
