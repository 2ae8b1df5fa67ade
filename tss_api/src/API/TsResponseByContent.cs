/*
 * Posts content bytes to "api/tsResponseByContent" as the request body, with "asymAlgo" and
 * "digestAlgo" query parameters set to the enum member names. The reply is returned unparsed as
 * bytes in SsByteSteamResp, the same shape that TsRequest and TsResponse produce.
 */
using System.Collections.Generic;
using ralmelia.API;
using ralmelia.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace tss_api.API
{
    using System;

    public class TsResponseByContentReq : ISsApiReq
    {
        private readonly byte[] _data;
        private readonly HashAlgo _hashAlgo;

        private readonly SignAlgo _signAlgo;

        /// <summary>
        /// The argument order matches TsRequestReq: signing algorithm, then digest algorithm, then
        /// data.
        /// </summary>
        public TsResponseByContentReq(SignAlgo signAlgo, HashAlgo hashAlgo, byte[] data)
        {
            _signAlgo = signAlgo;
            _hashAlgo = hashAlgo;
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

        /// <summary>
        /// Both keys are always present, and a value is null when the enum value has no named
        /// member.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> QueryParemtersMap()
        {
            return new Dictionary<string, string>
                   {
                       { "asymAlgo", Enum.GetName(typeof(SignAlgo), _signAlgo)},
                       { "digestAlgo", Enum.GetName(typeof(HashAlgo), _hashAlgo)}
                   };
        }
    }

    public class TsResponseByContent : TssBaseApi
    {

        internal TsResponseByContent(ISsApiSdkConfig config, TsResponseByContentReq tsResponseByContentReq) : base(config, tsResponseByContentReq)
        {
        }

        protected override string GetPath()
        {
            return "api/tsResponseByContent";
        }

        public override SsApiResp GetApiResp()
        {
            return new SsByteSteamResp
                   {
                       Buff = GetByteResp()
                   };
        }
    }
}
