/*
 * Category record exchanged in two formats: the DataContract attributes give its XML shape under
 * the element name CategoryEntity, and the JsonProperty attributes give its camel-case JSON keys.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace ArrangeV3.Models.DataContracts
{
    [DataContract(Name = "CategoryEntity", Namespace = "http://schemas.datacontract.org/2004/07/Arrange.Model")]
    [JsonObject("categoryDataContract")]
    public class CategoryDataContract
    {
        [DataMember(Order = 1)]
        [JsonProperty("categoryName")]
        public String CategoryName { get; set; }
        [DataMember(Order = 2)]
        [JsonProperty("isDeleted")]
        public Boolean IsDeleted { get; set; }
        [DataMember(Order = 3)]
        [JsonProperty("timestamp")]
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// In JSON this value travels under the key "color", not under the property name.
        /// </summary>
        [DataMember(Order = 4)]
        [JsonProperty("color")]
        public String ColorARGBString { get; set; }
    }
}
