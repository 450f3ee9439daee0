/*
 * Java-object row for one feature toggle: its ID, name, description and enabled state.
 */
using System;

namespace ArrangeV3.Droid.ViewModels
{
    using Java.Lang;

    public class FunctionSwitchItem : Object
    {
        public Guid FunctionId { get; set; }

        public string FunctionName { get; set; }

        public string FunctionDescription { get; set; }

        public bool IsFunctionEnabled { get; set; }
    }
}
