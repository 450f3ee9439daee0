/*
 * Task record exchanged as the DataContract TaskItem and as JSON. Most fields are nullable, so a
 * value never set stays null instead of taking a type default; checklist entries hang off it in a
 * Guid-keyed dictionary, and HealthKPI exists only in the JSON form.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ArrangeV3.Models.DataContracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Arrange.Model", Name = "TaskItem")]
    [JsonObject("taskDataContract")]
    public class TaskDataContract
    {
        /// <summary>
        /// Json.NET runs this constructor, so a JSON object without checkList keeps this empty
        /// dictionary; DataContractSerializer builds objects without running constructors, so after
        /// an XML read CheckList is null when its element is absent.
        /// </summary>
        public TaskDataContract()
        {
            CheckList = new Dictionary<Guid, ChecklistItemDataContract>();
        }
        [DataMember(Order = 1)]
        [JsonProperty("category")]
        public String Category { get; set; }
        [DataMember(Order = 2)]
        [JsonProperty("isImportant")]
        public Boolean? IsImportant { get; set; }
        [JsonProperty("isUrgent")]
        [DataMember(Order = 3)]
        public Boolean? IsUrgent { get; set; }
        /// <summary>
        /// A flags value, so one status can combine several bits.
        /// </summary>
        [DataMember(Name = "Status", Order = 4)]
        [JsonProperty("status")]
        public TaskItemStatusDataContract? Status { get; set; }
        [DataMember(Order = 5)]
        [JsonProperty("title")]
        public String Title { get; set; }
        [DataMember(Order = 6)]
        [JsonProperty("checkList")]
        public IDictionary<Guid, ChecklistItemDataContract> CheckList { get; set; }
        [DataMember(Order = 7)]
        [JsonProperty("createAt")]
        public DateTime? CreateAt { get; set; }
        [DataMember(Order = 8)]
        [JsonProperty("details")]
        public String Details { get; set; }
        [JsonProperty("eta")]
        [DataMember(Order = 9)]
        public DateTime? ETA { get; set; }
        [JsonProperty("endAt")]
        [DataMember(Order = 10)]
        public DateTime? EndAt { get; set; }
        [DataMember(Order = 11)]
        [JsonProperty("id")]
        public String Id { get; set; }
        [JsonProperty("startAt")]
        [DataMember(Order = 12)]
        public DateTime? StartAt { get; set; }
        /// <summary>
        /// Unlike the other dates this one is not nullable; when never set it holds
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("timeStamp")]
        [DataMember(Order = 13)]
        public DateTime TimeStamp { get; set; }
        [JsonProperty("progress")]
        [DataMember(Name = "Progress", Order = 14)]
        public Int32? Progress { get; set; }
        /// <summary>
        /// NullValueHandling.Ignore leaves the key out of written JSON when the value is null.
        /// </summary>
        [DataMember(Name = "ConcentrateElapsed", Order = 15)]
        [JsonProperty("concentrateElapsed", NullValueHandling = NullValueHandling.Ignore)]
        public Int64? ConcentrateElapsed{ get; set; }
        /// <summary>
        /// Without a DataMember this value is dropped from the XML form.
        /// </summary>
        [JsonProperty("healthKPI")]
        public Int32? HealthKPI { get; set; }
    }
}
