/*
 * Holds one match as Newtonsoft reads it from OpenLigaDB JSON, mapping each key named in a
 * JsonProperty attribute onto its property through the private setter. Score is not read from the
 * JSON; it is built from this match on first read and cached.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace OLDBLib.Shared.Model
{
    /// <summary>
    /// One match as OpenLigaDB sends it. Score is computed from it on first use.
    /// </summary>
    public class Match
    {
        private Score _score;

        [JsonProperty("MatchDateTimeUTC")]
        public DateTime DateTimeUTC { get; private set; }

        [JsonProperty("Group")]
        public Group Group { get; private set; }

        [JsonProperty("Team1")]
        public Team Team1 { get; private set; }

        [JsonProperty("Team2")]
        public Team Team2 { get; private set; }

        [JsonProperty("MatchIsFinished")]
        public bool IsFinished { get; private set; }

        /// <summary>
        /// Starts as an empty list, so a match whose JSON lacks this key still gives a list rather
        /// than null.
        /// </summary>
        [JsonProperty("MatchResults")]
        public List<MatchResult> Results { get; private set; } = new List<MatchResult>();

        [JsonProperty("Goals")]
        public List<Goal> Goals { get; private set; } = new List<Goal>();

        [JsonProperty("Location")]
        public Location Location { get; private set; }

        [JsonIgnore]
        public Score Score
        {
            // Built on the first read only; every later read returns the same Score object.
            get { return _score ?? (_score = new Score(this)); }
        }
    }
}
