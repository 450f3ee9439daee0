using System;
using System.Runtime.Serialization;

namespace ArrangeV3.Models.Entities
{
    /// <summary>
    /// Flags values can be combined, and All is the OR of every state, 0x1F.
    /// </summary>
    [Flags]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Arrange.Model")]
    public enum TaskItemStatus : int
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
        [EnumMember]
        All = New | Finished | Blocked | Cancelled | InProgress
    }
    /// <summary>
    /// None (0) means no recurrence. Zero is not a separate flag bit, so a test for it has to
    /// compare the whole value with zero.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Arrange.Model")]
    [Flags]
    public enum RecurrencePattern : int
    {
        [EnumMember]
        None = 0x0,
        [EnumMember]
        Daily = 0x1,
        [EnumMember]
        Weekly = 0x2,
        [EnumMember]
        Monthly = 0x4,
        [EnumMember]
        Yearly = 0x8,
        [EnumMember]
        Weekdays = 0x10,
        [EnumMember]
        Weekends = 0x20
    }
}
