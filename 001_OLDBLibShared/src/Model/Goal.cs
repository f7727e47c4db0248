using Newtonsoft.Json;

namespace OLDBLib.Shared.Model
{
    /// <summary>
    /// The score standing after one goal.
    /// </summary>
    public class Goal
    {
        [JsonProperty("ScoreTeam1")]
        public int ScoreTeam1 { get; private set; }

        [JsonProperty("ScoreTeam2")]
        public int ScoreTeam2 { get; private set; }
    }
}
