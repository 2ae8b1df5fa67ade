/*
 * Sends API requests as HTTP POSTs. A concrete SsBaseApi subclass supplies the path and a request
 * object. GetStrResp or GetByteResp pull query, form and raw-body data from that request and hand
 * them to HttpHelper.Post. Post builds the URI from the config's scheme, base path and port and
 * posts through a single WebClient, so headers set on the helper carry over to every later call.
 */
using System;
using System.Net;
using System.Text;

namespace ralmelia.API
{
    public interface ISsApiReq
    {
        System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>
            StringContentMap();

        System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>
            QueryParemtersMap();

        byte[] ByteContent();
    }

    public interface ISsApiSdkConfig
    {
        string GetScheme();

        string GetBasePath();

        int GetPort();
    }


    public class HttpHelper
    {


        private readonly WebClient _client;
        private readonly ISsApiSdkConfig _config;

        /// <summary>
        /// Each SsBaseApi constructs its own helper, so header settings belong to one API instance.
        /// </summary>
        internal HttpHelper(ISsApiSdkConfig config)
        {
            this._config = config;
            _client = new WebClient();
        }

        /// <summary>
        /// This setter is write-only, and Headers.Add appends to an existing header, so setting it
        /// twice combines the values rather than replacing them.
        /// </summary>
        public string AcceptContentType { set => _client.Headers.Add("AcceptContentType", value); }

        public string ContentType
        {
            get =>  _client.Headers["Content-Type"];
            set => _client.Headers["Content-Type"] = value;
        }

        public string ContentTypeCharSet { get; set; }

        internal  byte[] Post(
            string path,
            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>
                queryParemtersMap,
            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>
                stringContentMap,
            byte[] byteContent)
        {
            // Parsing an empty string yields a collection whose ToString URL-encodes the pairs.
            // For example, a=1 and b=x y become a=1&b=x+y.
            var queryParameters = System.Web.HttpUtility.ParseQueryString(string.Empty);
            if (queryParemtersMap != null)
            {
                foreach (var pair in queryParemtersMap)
                {
                    queryParameters.Add(pair.Key, pair.Value);
                }
            }

            // GetBasePath is passed as UriBuilder's host argument, so it must be a host name, not
            // a path.
            var uriBuilder = new UriBuilder(_config.GetScheme(), _config.GetBasePath(), _config.GetPort())
            {
                Path = path,
                Query = queryParameters.ToString()
            };

            byte[] resp = new byte[0];

            // Raw bytes take precedence: if both byteContent and stringContentMap are set, only
            // the bytes are sent. If both are null, no request is made and an empty array is
            // returned.
            if (byteContent != null)
            { 
                resp  = _client.UploadData(uriBuilder.Uri.ToString(),"POST",byteContent);
            }
            else if (stringContentMap != null)
            {
                // UploadValues form-encodes the collection and sends it as
                // application/x-www-form-urlencoded.
                resp = _client.UploadValues(uriBuilder.Uri.ToString(),"POST",FormUrlEncodedContent(stringContentMap));
            }
       

            return resp;
        }

        private static System.Collections.Specialized.NameValueCollection FormUrlEncodedContent(
            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>
                stringContentMap)
        {
            var nvc = new System.Collections.Specialized.NameValueCollection();
            // NameValueCollection.Add merges duplicate keys into a single entry holding all their
            // values.
            foreach (var pair in stringContentMap)
            {
                nvc.Add(pair.Key, pair.Value);
            }

            return nvc;
        }
    }

    public abstract class SsBaseApi
    {
        protected HttpHelper Helper;
        private readonly ISsApiReq _req;

        protected abstract string GetPath();

        public abstract SsApiResp GetApiResp();

        protected SsBaseApi( ISsApiSdkConfig config , ISsApiReq req)
        {
            this.Helper = new HttpHelper(config);
            _req = req;
        }


        /// <summary>
        /// The body is decoded as UTF-8 whatever charset the server reports.
        /// </summary>
        protected string GetStrResp()
        {
            // Every call reads all three request accessors afresh and issues a new POST.
            var content  = this.Helper.Post(GetPath(), _req.QueryParemtersMap(), _req.StringContentMap(), _req.ByteContent());
            return Encoding.UTF8.GetString(content);
        }

        protected byte[] GetByteResp()
        {
            return this.Helper.Post(GetPath(), _req.QueryParemtersMap(), _req.StringContentMap(), _req.ByteContent());
        }
    }
}
