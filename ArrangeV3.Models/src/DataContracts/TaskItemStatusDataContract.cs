/*
 * Task status bit flags for the data contracts, with the same numbers as TaskItemStatus, so a cast
 * between the two keeps each bit.
 */
using System;
using System.Runtime.Serialization;

namespace ArrangeV3.Models.DataContracts
{
    [Flags]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Arrange.Model", Name = "Status")]
    public enum TaskItemStatusDataContract : int
    {
        [EnumMember]
        InProgress = 0x1,
        [EnumMember]
        New = 0x2,
        [EnumMember]
        Finished = 0x4,
        [EnumMember]
        Blocked = 0x8,
        [EnumMember]
        Cancelled = 0x10,
        /// <summary>
        /// 0x1F is the five bits 0x1, 0x2, 0x4, 0x8 and 0x10 set together.
        /// </summary>
        [EnumMember]
        All = 0x1F
    }
}
