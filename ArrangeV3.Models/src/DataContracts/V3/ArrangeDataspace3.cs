/*
 * Current dataspace root holding categories, tasks, deleted task ids, recurrences, tags, scheduled
 * toasts and hyperlinks, read and written as the DataContract ArrangeDataspace and as JSON. Every
 * collection except TaskListItems is null-guarded and created on first access, so those getters
 * never return null, even after DataContractSerializer, which skips constructors and field
 * initializers, has built the object. Json.NET fills the get-only lists through their getters.
 */
using ArrangeV3.Models.DataContracts.V2;
using ArrangeV3.Models.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ArrangeV3.Models.DataContracts.V3
{
    /// <summary>
    /// Same contract name and namespace as ArrangeDataspace2, so both classes map to the same XML
    /// root element.
    /// </summary>
    [DataContract(Name = "ArrangeDataspace", Namespace="http://schemas.datacontract.org/2004/07/Arrange.Model.Biz.Implementation")]
    [KnownType(typeof(ArrangeDataspace3))]
    [JsonObject("arrangeDataspace")]
    public class ArrangeDataspace3
    {
        /// <summary>
        /// Runs only for Json.NET and direct construction; after an XML read TaskListItems stays
        /// null if its element is absent.
        /// </summary>
        public ArrangeDataspace3()
        {
            TaskListItems = new List<TaskDataContract>();
        }
        /// <summary>
        /// Shared by all instances; it guards only the creation of the category list.
        /// </summary>
        private static readonly object locker = new object();
        private List<CategoryDataContract> _categoryList;
        [JsonProperty("categoryList")]
        [DataMember(Order = 1, Name = "CategoryList")]
        public List<CategoryDataContract> CategoryList
        {
            get
            {
                if (_categoryList == null)
                {
                    lock (locker)
                    {
                        if (_categoryList == null)
                        {
                            _categoryList = new List<CategoryDataContract>();
                        }
                    }
                }
                return _categoryList;
            }
        }
        [DataMember(Order = 3, Name = "TaskListItems")]
        [JsonProperty("taskList")]
        public List<TaskDataContract> TaskListItems { get; set; }
        private List<String> _deletedItems;
        /// <summary>
        /// The element name _deletedItems matches the private field that ArrangeDataspace2 marks,
        /// so the same XML element feeds DeletedItems in either class.
        /// </summary>
        [DataMember(Order = 4, Name = "_deletedItems")]
        [JsonProperty("deletedTaskIdList")]
        public List<String> DeletedItems
        {
            get
            {
                if (_deletedItems == null)
                {
                    _deletedItems = new List<string>();
                }
                return _deletedItems;
            }
        }
        /// <summary>
        /// PublicationOnly lets racing threads each run the factory, but every one of them gets the
        /// single list published first.
        /// </summary>
        private Lazy<List<RecurrenceDataContract>> _recurrenceItems = new Lazy<List<RecurrenceDataContract>>(() => new List<RecurrenceDataContract>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
        [DataMember(Order = 5, Name = "RecurrenceItems")]
        [JsonProperty("recurrenceDataList")]
        public List<RecurrenceDataContract> RecurrenceItems
        {
            get
            {
                // The field initializer does not run when DataContractSerializer creates the
                // object, so the Lazy is rebuilt here when it is null.
                if (_recurrenceItems == null)
                {
                    _recurrenceItems = new Lazy<List<RecurrenceDataContract>>(() => new List<RecurrenceDataContract>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
                }
                return _recurrenceItems.Value;
            }
        }
        private Lazy<List<TaskTag>> _taskTags = new Lazy<List<TaskTag>>(() => new List<TaskTag>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
        [DataMember(Order = 6, Name = "TaskTags")]
        [JsonProperty("tagList")]
        public List<TaskTag> TaskTags
        {
            get
            {
                if (_taskTags == null)
                {
                    _taskTags = new Lazy<List<TaskTag>>(() => new List<TaskTag>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
                }
                return _taskTags.Value;
            }
        }
        /// <summary>
        /// This initializer uses the default Lazy thread-safety mode, while the replacement built
        /// in the getter uses PublicationOnly.
        /// </summary>
        private Lazy<List<ScheduledToastDataContract>> _scheduledToasts = new Lazy<List<ScheduledToastDataContract>>(() => new List<ScheduledToastDataContract>());
        [DataMember(Order = 7, Name = "ScheduledToasts")]
        [JsonProperty("alarmList")]
        public List<ScheduledToastDataContract> ScheduledToasts
        {
            get
            {
                if (_scheduledToasts == null)
                {
                    _scheduledToasts = new Lazy<List<ScheduledToastDataContract>>(() => new List<ScheduledToastDataContract>(),System.Threading.LazyThreadSafetyMode.PublicationOnly);
                }
                return _scheduledToasts.Value;
            }
        }
        private List<ArrangeHyperlink> _hyperlinks;
        /// <summary>
        /// JSON only; with no DataMember, hyperlinks are not part of the XML form.
        /// </summary>
        [JsonProperty("hyperlinks")]
        public List<ArrangeHyperlink> Hyperlinks { get {
                if (_hyperlinks == null)
                {
                    _hyperlinks = new List<ArrangeHyperlink>();
                }
                return _hyperlinks;
            }
            // Assigning null is allowed; the next read then returns a new empty list.
            set
            {
                _hyperlinks = value;
            }
        }
    }
}
