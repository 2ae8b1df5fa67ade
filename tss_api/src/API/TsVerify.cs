/*
 * Posts data to "api/tsVerify" with the signing algorithm name as "asymAlgo" and returns the reply
 * as a plain SsJsonResp. Unlike the parse call, no fields are pulled out here, so callers read the
 * result from the JSON wrapper themselves.
 */
using System;
using System.Collections.Generic;
using ralmelia.API;

namespace tss_api.API
{
    public class TsVerifyReq : ISsApiReq
    {
        private readonly byte[] _data;
        private readonly SignAlgo _signAlgo;

        public TsVerifyReq(SignAlgo signAlgo, byte[] data)
        {
            _signAlgo = signAlgo;
            _data = data;
        }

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
            return new Dictionary<string, string>
                   {
                       { "asymAlgo", Enum.GetName(typeof(SignAlgo), _signAlgo)}
                   };
        }
    }

    public class TsVerify : TssBaseApi
    {

        internal TsVerify(ISsApiSdkConfig config, TsVerifyReq tsVerifyReq) : base(config, tsVerifyReq)
        {
        }

        protected override string GetPath()
        {
            return "api/tsVerify";
        }

        /// <summary>
        /// The reply string is handed unchanged to the SsJsonResp constructor.
        /// </summary>
        public override SsApiResp GetApiResp()
        {
            return new SsJsonResp(GetStrResp());
        }
    }
}
