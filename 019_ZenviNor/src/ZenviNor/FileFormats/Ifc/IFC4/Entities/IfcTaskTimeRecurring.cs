namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;

    /// <summary>
    /// The IfcTaskTimeRecurring provides the capability for recurrency of the task times as defined in the underlying IfcTaskTime. The recurrency defines how the task times are occurring. It can be used for   both recurring and repetitive task times.           NOTE This allows for schedule recurring such as week-end or night   work and holidays.     The recurring task time does inherit the properties from the parent element IfcTaskTime.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTaskTimeRecurring : IfcTaskTime 
    {
        #region private properties
        private IfcRecurrencePattern recurrence; // identifier: Recurrence

        #endregion
        #region public properties
        #region Recurrence
        /// <summary>
        /// Recurrence
        /// </summary>
        /// 
        [DataMember]
        public IfcRecurrencePattern Recurrence { get { return recurrence; } set { recurrence = value; } }
        #endregion

        #endregion
    }

}
