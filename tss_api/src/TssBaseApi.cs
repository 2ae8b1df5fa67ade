/*
 * Serves as the base for every time-stamp API call and sets the HTTP content types after the
 * shared SsBaseApi constructor has run.
 */
using ralmelia.API;

namespace tss_api
{
    public abstract class TssBaseApi : SsBaseApi
    {
        internal TssBaseApi(ISsApiSdkConfig config, ISsApiReq req) : base(config, req)
        {
            // === !!! FOR TIMESTAMPS ONLY !!! ===
            Helper.AcceptContentType = "application/timestamp-reply";
            Helper.ContentType= "application/timestamp-query";
        }
    }
}
