/*
 * Scheduled toast notification serialized both ways; with no Name on the DataContract its XML
 * contract name is the class name, while each DataMember Name pins the element name to the
 * property name.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ArrangeV3.Models.DataContracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Arrange.Model")]
    [JsonObject]
    public class ScheduledToastDataContract 
    {

        [DataMember(Order = 1, Name = "Content")]
        [JsonProperty("content")]
        public String Content { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the UTC offset together with the delivery time.
        /// </summary>
        [DataMember(Order = 2, Name = "DeliverTime")]
        [JsonProperty("deliverTime")]
        public DateTimeOffset DeliverTime { get; set; }
        [JsonProperty("group")]
        [DataMember(Order = 3, Name = "Group")]
        public String Group { get; set; }
        [JsonProperty("id")]
        [DataMember(Order = 4, Name = "Id")]
        public String Id { get; set; }
        /// <summary>
        /// JSON readers and writers match the key string given here, not the property name.
        /// </summary>
        [JsonProperty("maximumSoozeCount")]
        [DataMember(Order = 5, Name = "MaximumSnoozeCount")]
        public UInt32 MaximumSnoozeCount { get; set; }
        [JsonProperty("snoozeInterval")]
        [DataMember(Order = 6, Name = "SnoozeInterval")]
        public TimeSpan? SnoozeInterval { get; set; }
        [DataMember(Order = 7, Name = "SuppressPopup")]
        [JsonProperty("suppressPopup")]
        public Boolean SuppressPopup { get; set; }
        [JsonProperty("tag")]
        [DataMember(Order = 8, Name = "Tag")]
        public String Tag { get; set; }
        /// <summary>
        /// No DataMember, so only JSON carries this id; with Populate, a JSON object lacking the
        /// key yields int.MinValue instead of 0, so an absent id differs from an id of 0.
        /// </summary>
        [JsonProperty("androidAlarmId",DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(int.MinValue)]
        public int AndroidAlarmId { get; set; }
    }
}
