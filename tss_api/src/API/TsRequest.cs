/*
 * Asks for a time-stamp request by posting the data bytes to "api/tsRequest" with the signing and
 * digest algorithm names as query parameters, and returns the reply body as bytes. TsRequestReq
 * holds the inputs, and TsRequest binds them to the path and wraps the result.
 */
using System.Collections.Generic;
using ralmelia.API;

namespace tss_api.API
{
    using System;

    public class TsRequestReq : ISsApiReq
    {
        private readonly byte[] _data;
        private readonly HashAlgo _hashAlgo;
        private readonly SignAlgo _signAlgo;

        public TsRequestReq(SignAlgo signAlgo, HashAlgo hashAlgo, byte[] data)
        {
            _signAlgo = signAlgo;
            _data = data;
            _hashAlgo = hashAlgo;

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
        /// Each value is the enum member's name, so a SignAlgo or HashAlgo value with no defined
        /// member yields a null parameter value.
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

    public class TsRequest : TssBaseApi
    {

        internal TsRequest(ISsApiSdkConfig config, TsRequestReq tsRequestReq) : base(config, tsRequestReq)
        {
        }

        protected override string GetPath()
        {
            return "api/tsRequest";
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
