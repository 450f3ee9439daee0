/*
 * Maps a JSON user object to its id and display name.
 */
using Newtonsoft.Json;

namespace ArrangeV3.OneDrive.ObjectModel
{
    [JsonObject]
    public class User
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
    }
}
