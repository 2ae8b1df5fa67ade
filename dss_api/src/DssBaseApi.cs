/*
 * Base for each DSS call here; its constructor sets Helper's content type to form-urlencoded with
 * utf-8, after SsBaseApi's constructor has run.
 */
using ralmelia.API;
using ralmelia.Utils;

namespace dss_api
{
	public abstract class DssBaseApi : SsBaseApi
	{
		internal DssBaseApi(ISsApiSdkConfig config, ISsApiReq req):base(config, req)
		{
			Helper.ContentType = "application/x-www-form-urlencoded";
			Helper.ContentTypeCharSet = "utf-8";
		}


	
	}
}
