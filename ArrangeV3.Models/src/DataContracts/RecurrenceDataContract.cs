/*
 * Recurrence record linking a task, by its string TaskID, to a pattern and the moment it takes
 * effect, serialized as the DataContract RecurrenceEntity and as JSON.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace ArrangeV3.Models.DataContracts
{
    [DataContract(Name = "RecurrenceEntity", Namespace = "http://schemas.datacontract.org/2004/07/Arrange.Model")]
    [JsonObject("recurrenceDataContract")]
    public class RecurrenceDataContract
    {
        [DataMember(Order = 1)]
        [JsonProperty("id")]
        public String ID { get; set; }
        [DataMember(Order = 2)]
        [JsonProperty("taskID")]
        public String TaskID { get; set; }
        [DataMember(Order = 3)]
        [JsonProperty("inEffect")]
        public DateTime InEffect { get; set; }
        /// <summary>
        /// Kept as a plain int, so both serializers write a number here rather than an enum member
        /// name.
        /// </summary>
        [DataMember(Order = 4)]
        [JsonProperty("pattern")]
        public int Pattern { get; set; }
        [DataMember(Order = 5)]
        [JsonProperty("timestamp")]
        public DateTime Timestamp { get; set; }
    }
}
