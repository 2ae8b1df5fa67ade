/*
 * Serves as the public entry point for the time-stamp calls. Each method builds a request object
 * from its arguments, pairs it with the shared configuration in a new API object, runs it through
 * GetApiResp and casts the result to the type that call returns. Only the configuration is kept
 * between calls, and every call creates fresh objects.
 */
using ralmelia.API;
using tss_api.API;

namespace tss_api
{
    public class TSSApi
    {
        private readonly ISsApiSdkConfig _config;

        public TSSApi(ISsApiSdkConfig config)
        {
            _config = config;
        }

        /************************* Basic Copmonents *************************/

        public SsByteSteamResp SOF_CreateTimeStampRequest(SignAlgo signAlgo, HashAlgo hashAlgo, byte[] data)
        {
            var tsRequestReq = new TsRequestReq(signAlgo, hashAlgo, data);
            var tsRequest = new TsRequest(_config, tsRequestReq);

            // With "as", a reply object of another type would give null; TsRequest.GetApiResp
            // returns SsByteSteamResp, so the cast matches.
            return tsRequest.GetApiResp() as SsByteSteamResp;
        }

        public SsByteSteamResp SOF_CreateTimeStampResponse(SignAlgo signAlgo, byte[] data)
        {
            var tsResponseReq = new TsResponseReq(signAlgo, data);
            var tsResponse = new TsResponse(_config, tsResponseReq);

            return tsResponse.GetApiResp() as SsByteSteamResp;
        }

        public SsByteSteamResp SOF_CreateTimeStampResponseByContent(SignAlgo signAlgo, HashAlgo hashAlgo, byte[] data)
        {
            var tsResponseByContentReq = new TsResponseByContentReq(signAlgo, hashAlgo, data);
            var tsResponseByContent = new TsResponseByContent(_config, tsResponseByContentReq);

            return tsResponseByContent.GetApiResp() as SsByteSteamResp;
        }

        public SsJsonResp SOF_VerifyTimeStampResponse(SignAlgo signAlgo, byte[] data)
        {
            var tsVerifyReq = new TsVerifyReq(signAlgo, data);
            var tsVerify = new TsVerify(_config, tsVerifyReq);

            return tsVerify.GetApiResp() as SsJsonResp;

        }

        public TsParseResponseReps SOF_ParseTimeStampResponse(byte[] data)
        {
            var tsParseResponseReq = new TsParseResponseReq(data);
            var tsParseResponse = new TsParseResponse(_config, tsParseResponseReq);

            // TsParseResponseReps derives from SsJsonResp, so this caller gets typed fields such
            // as SignedTime and DigestAlgo rather than raw JSON.
            return tsParseResponse.GetApiResp() as TsParseResponseReps;
        }

    }
}
