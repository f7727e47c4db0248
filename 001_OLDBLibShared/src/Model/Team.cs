/*
 * JSON-mapped team record; JsonProperty attributes bind TeamId, TeamName, ShortName and
 * TeamIconUrl to privately set properties. TableCalculator keys rows by Id.
 */
using Newtonsoft.Json;

namespace OLDBLib.Shared.Model
{
    public class Team
    {
        [JsonProperty("TeamId")]
        public int Id { get; private set; }

        [JsonProperty("TeamName")]
        public string Name { get; private set; }

        [JsonProperty("ShortName")]
        public string ShortName { get; private set; }

        [JsonProperty("TeamIconUrl")]
        public string IconUrl { get; private set; }
    }
}
