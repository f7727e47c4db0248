/*
 * Deserializes JSON text with Json.NET into a Group or a list of Match objects; deserialization
 * exceptions propagate to the caller.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace OLDBLib.Shared.Model
{
    public class OLDBParser
    {
        public Group ParseGroup(string json)
        {
            var group = JsonConvert.DeserializeObject<Group>(json);
            return group;
        }

        public List<Match> ParseMatches(string json)
        {
            var matches = JsonConvert.DeserializeObject<List<Match>>(json);
            return matches;
        }
    }
}
