/*
 * JSON-mapped group record; JsonProperty attributes bind GroupID, GroupOrderID and GroupName to
 * privately set properties.
 */
using Newtonsoft.Json;

namespace OLDBLib.Shared.Model
{
    public class Group
    {
        [JsonProperty("GroupID")]
        public int Id { get; private set; }

        [JsonProperty("GroupOrderID")]
        public int OrderId { get; private set; }

        [JsonProperty("GroupName")]
        public string Name { get; private set; }
    }
}
