/*
 * Earlier dataspace shape with the same contract name and namespace as ArrangeDataspace3, holding
 * category names, category records, tasks and deleted item ids. Its collections are created on
 * first read, which also covers instances DataContractSerializer builds without running
 * constructors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ArrangeV3.Models.DataContracts.V2
{
    [DataContract(Name = "ArrangeDataspace", Namespace="http://schemas.datacontract.org/2004/07/Arrange.Model.Biz.Implementation")]
    public class ArrangeDataspace2
    {
        /// <summary>
        /// Static, so one lock object is shared by every instance.
        /// </summary>
        private static readonly object locker = new object();
        private List<CategoryDataContract> _categoryList;
        [DataMember(Order = 2)]
        public List<CategoryDataContract> CategoryList
        {
            get
            {
                if (_categoryList == null)
                {
                    lock (locker)
                    {
                        // Checked again under the lock so a thread that waited does not replace a
                        // list another thread has just created.
                        if (_categoryList == null)
                        {
                            _categoryList = new List<CategoryDataContract>();
                        }
                    }
                }
                return _categoryList;
            }
        }
        [DataMember(Order = 3)]
        public List<TaskDataContract> TaskListItems { get; set; }
        [DataMember(Order = 1)]
        public List<String> Categories { get; set; }
        /// <summary>
        /// The DataMember sits on the private field, so the XML element is named _deletedItems;
        /// ArrangeDataspace3 keeps that element name on its property.
        /// </summary>
        [DataMember(Order = 4)]
        private List<String> _deletedItems;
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
    }
}
