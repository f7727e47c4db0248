/*
 * JSON-mapped venue record; JsonProperty attributes bind LocationID, LocationCity and
 * LocationStadium to privately set properties.
 */
using Newtonsoft.Json;

namespace OLDBLib.Shared.Model
{
    public class Location
    {
        [JsonProperty("LocationID")]
        public int Id { get; private set; }

        [JsonProperty("LocationCity")]
        public string City { get; private set; }

        [JsonProperty("LocationStadium")]
        public string Stadium { get; private set; }
    }
}
