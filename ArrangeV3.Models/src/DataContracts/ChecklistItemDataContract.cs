/*
 * Checklist entry serialized both as the DataContract CheckListItem and as JSON; TaskDataContract
 * holds these in its CheckList dictionary keyed by Guid.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace ArrangeV3.Models.DataContracts
{
    [DataContract(Name = "CheckListItem", Namespace = "http://schemas.datacontract.org/2004/07/Arrange.Model")]
    [JsonObject("checklistItem")]
    public class ChecklistItemDataContract
    {
        [DataMember(Order = 1)]
        [JsonProperty("id")]
        public Guid Id { get; set; }
        [JsonProperty("isChecked")]
        [DataMember(Order = 2)]
        public Boolean IsChecked { get; set; }
        /// <summary>
        /// The owning task is referenced by a string here, while this entry's own Id is a Guid.
        /// </summary>
        [JsonProperty("taskItemID")]
        [DataMember(Order = 3)]
        public String TaskItemID { get; set; }
        [JsonProperty("text")]
        [DataMember(Order = 4)]
        public String Text { get; set; }
        /// <summary>
        /// Nullable, so an entry can carry no position at all.
        /// </summary>
        [JsonProperty("displayOrder")]
        [DataMember(Order = 5)]
        public Int64? DisplayOrder { get; set; }
    }
}
