/*
 * An empty response base type, plus a subtype holding a raw byte body.
 */
namespace ralmelia.API
{
    public class SsByteSteamResp : SsApiResp
    {
        public byte[] Buff { get;  set; }
    }

    public abstract class SsApiResp
    {
    }
}
