using Newtonsoft.Json.Linq;

namespace ralmelia.Utils
{
    public class JsonUtils
    {
        /// <summary>
        /// An absent property yields default(T), null for reference types; a present one is converted to T.
        /// </summary>
        public static T GetValueOrSetNull<T>(JObject jo, string propertyName)
        {
            if (jo.TryGetValue(propertyName, out var val))
            {
                return val.ToObject<T>();
            }

            return default(T);
        }
    }
}
