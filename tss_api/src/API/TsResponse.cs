/*
 * Posts data to "api/tsResponse" with only the signing algorithm name as the "asymAlgo" query
 * parameter, and returns the reply body wrapped in SsByteSteamResp. Unlike the tsRequest call, no
 * digest algorithm is sent.
 */
using System;
using System.Collections.Generic;
using ralmelia.API;

namespace tss_api.API
{
    public class TsResponseReq : ISsApiReq
    {
        private readonly byte[] _data;
        private readonly SignAlgo _signAlgo;

        /// <summary>
        /// Stores the inputs as given; neither is checked here, so a null data array passes
        /// straight through to ByteContent.
        /// </summary>
        public TsResponseReq(SignAlgo signAlgo, byte[] data)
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

    public class TsResponse : TssBaseApi
    {

        internal TsResponse(ISsApiSdkConfig config, TsResponseReq tsResponseReq) : base(config, tsResponseReq)
        {
        }

        protected override string GetPath()
        {
            return "api/tsResponse";
        }

        /// <summary>
        /// The reply is taken through GetByteResp and not parsed, and callers receive it in Buff.
        /// </summary>
        public override SsApiResp GetApiResp()
        {
            return new SsByteSteamResp
                   {
                       Buff = GetByteResp()
                   };
        }
    }
}
