/*
 * Parses a JSON response string, exposes its msg and errorCode fields, and keeps the parsed object
 * for subclasses.
 */
using ralmelia.Utils;
using Newtonsoft.Json.Linq;

namespace ralmelia.API
{
    public class SsJsonResp : SsApiResp
    {
        public SsJsonResp(string jsonStr)
        {
            Jo = JObject.Parse(jsonStr);
            Msg = JsonUtils.GetValueOrSetNull<string>(Jo, "msg");
            // A missing errorCode yields 0.
            ErrorCode = JsonUtils.GetValueOrSetNull<int>(Jo, "errorCode");
        }


        public string Msg { private set; get; }

        public int ErrorCode { private set; get; }
        protected JObject Jo;
    }
}
