using System;

namespace ralmelia.Utils
{
    public class DataTimeUitls
    {
        public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Unix timestamp is seconds past epoch
            // The result is shifted to the machine's local time zone, not left as UTC.
            return DateTime.UnixEpoch.AddSeconds( unixTimeStamp ).ToLocalTime();
        } 
    }
}
