/*
 * JSON-mapped record of one result entry of a match, binding the result fields and
 * PointsTeam1/PointsTeam2 to privately set properties. Score takes the entry named "Endergebnis",
 * or else the last entry, as a finished match's score.
 */
using Newtonsoft.Json;

namespace OLDBLib.Shared.Model
{
    public class MatchResult
    {
        [JsonProperty("ResultID")]
        public int Id { get; private set; }

        [JsonProperty("ResultOrderID")]
        public int OrderId { get; private set; }

        [JsonProperty("ResultTypeID")]
        public int TypeId { get; private set; }

        [JsonProperty("PointsTeam1")]
        public int PointsTeam1 { get; private set; }

        [JsonProperty("PointsTeam2")]
        public int PointsTeam2 { get; private set; }

        [JsonProperty("ResultName")]
        public string Name { get; private set; }

        [JsonProperty("ResultDescription")]
        public string Description { get; private set; }
    }
}
