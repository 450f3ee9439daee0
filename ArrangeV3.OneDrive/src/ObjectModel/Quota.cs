/*
 * Maps a OneDrive drive's quota JSON, with its total, used, remaining and deleted sizes and a
 * state text, by the listed property names.
 */
using Newtonsoft.Json;

namespace ArrangeV3.OneDrive.ObjectModel
{
    [JsonObject]
    public class Quota
    {
        [JsonProperty("total")]
        public long Total { get; set; }
        [JsonProperty("used")]
        public long Used { get; set; }
        [JsonProperty("remaining")]
        public long Remaining { get; set; }
        [JsonProperty("deleted")]
        public long Deleted { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }
    }
}
