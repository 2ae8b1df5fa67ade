/*
 * Sends raw time-stamp response bytes to the "api/tsParseResponse" endpoint and turns the JSON
 * reply into typed fields. TsParseResponseReq supplies the bytes as the request body, and
 * TsParseResponse picks the path. GetApiResp hands the reply string to TsParseResponseReps, whose
 * constructor reads every field at once.
 */
using System;
using System.Collections.Generic;
using ralmelia.API;
using ralmelia.Utils;
using Newtonsoft.Json.Linq;

namespace tss_api.API
{
    public class TsParseResponseReq : ISsApiReq
    {
        private readonly byte[] _data;

        public TsParseResponseReq(byte[] data)
        {
            _data = data;
        }

        /// <summary>
        /// Returning null here and in QueryParemtersMap means the request has no form fields or
        /// query parameters, so the bytes from ByteContent are the whole payload.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> StringContentMap()
        {
            return null;
        }

        public byte[] ByteContent()
        {
            return _data;
        }

        public IEnumerable<KeyValuePair<string, string>> QueryParemtersMap()
        {
            return null;
        }
    }

    public class TsParseResponseReps : SsJsonResp
    {
        public string Content { get; }

        public HashAlgo DigestAlgo { get; }

        public string Sid { get;}

        public string SigCert { get; }

        public string SignAlgo { get; }

        public string Signature { get; }

        public DateTime SignedTime { get; }

        public TsParseResponseReps(string jsonStr) : base(jsonStr)
        {
            // The reply gives milliseconds, and integer division truncates them to whole seconds,
            // so 5999 becomes 5 before conversion.
            long signedTimeSeconds = Jo["signedTime"].ToObject<long>() / 1000;
            SignedTime = DataTimeUitls.UnixTimeStampToDateTime(signedTimeSeconds);

            string digestAlgoName = Jo["digestAlgo"].ToString();
            
            SignAlgo = Jo["signAlgo"].ToString();

            // A name that is not a HashAlgo member is written to the console, and DigestAlgo keeps
            // the enum's default value rather than failing construction; Enum.Parse here is
            // case-sensitive.
            try
            {
                DigestAlgo = (HashAlgo)Enum.Parse(typeof(HashAlgo), digestAlgoName);
            }
            catch (ArgumentException)
            {
                Console.WriteLine("'{0}' is not a member of the hashAlgo enumeration.", digestAlgoName);
            }

            Sid = Jo["sid"].ToObject<string>();

            Content = Jo["content"].ToObject<string>();

            SignAlgo = Jo["signAlgo"].ToObject<string>();

            Signature = Jo["signature"].ToObject<string>();

            SigCert = Jo["sigCert"].ToObject<string>();
        }
    }

    public class TsParseResponse : TssBaseApi
    {

        internal TsParseResponse(ISsApiSdkConfig config, TsParseResponseReq req) : base(config, req)
        {
        }

        protected override string GetPath()
        {
            return "api/tsParseResponse";
        }

        public override SsApiResp GetApiResp()
        {
            return new TsParseResponseReps(GetStrResp());
        }
    }
}
