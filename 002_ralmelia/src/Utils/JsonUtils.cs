using Newtonsoft.Json.Linq;

namespace ralmelia.Utils
{
    public class JsonUtils
    {
        /// <summary>
        /// An absent property yields null; a present one is converted to T.
        /// </summary>
        public static object GetValueOrSetNull<T>(JObject jo, string propertyName)
        {
            if (jo.TryGetValue(propertyName, out var val))
            {
                return val.ToObject<T>();
            }

            return null;
        }
    }
}
