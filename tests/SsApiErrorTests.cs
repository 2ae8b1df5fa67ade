/*
 * Checks that the error lookup returns the table text for known codes, including SDK internal
 * ones, and "unknown error" for any code not listed.
 */
using ralmelia.API;
using Xunit;

namespace tests
{
    public class SsApiErrorTests
    {
        [Fact]
        public void LookupErrorDescribeGivesTheTableTextOrUnknown()
        {
            Assert.Equal("找不到指定的证书", SsApiError.LookupErrorDescribe(10130));
            Assert.Equal("HTTP服务错误", SsApiError.LookupErrorDescribe((int) SsApiError.SdkInternalError.HttpError));
            Assert.Equal("unknown error", SsApiError.LookupErrorDescribe(99999));
        }
    }
}
