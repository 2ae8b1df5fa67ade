using System;

namespace ralmelia.Utils
{
    public class DataTimeUitls
    {
        public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Unix timestamp is seconds past epoch
            var dtDateTime = new DateTime(1970,1,1,0,0,0,0,System.DateTimeKind.Utc);
            // The result is shifted to the machine's local time zone, not left as UTC.
            dtDateTime = dtDateTime.AddSeconds( unixTimeStamp ).ToLocalTime();

            return dtDateTime;
        } 
    }
}
