// Stand-in for BestHTTP.JSON.Json (Best HTTP plugin): encodes an object as JSON text through Newtonsoft.Json.
// Declaring namespace BestHTTP.JSON also declares namespace BestHTTP, so the scripts' `using BestHTTP;` compiles.
using Newtonsoft.Json;

namespace BestHTTP.JSON
{
    public static class Json
    {
        /// <summary>JSON text of a value (dictionaries as objects, lists as arrays); null gives "null".</summary>
        public static string Encode(object json)
        {
            return JsonConvert.SerializeObject(json);
        }
    }
}
