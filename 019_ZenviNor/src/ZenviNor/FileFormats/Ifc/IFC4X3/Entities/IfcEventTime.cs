using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <remarks>
    /// <pre class="code">
    /// ENTITY IfcEventTime
    ///	SUBTYPE OF (IfcSchedulingTime);
    ///   ActualDate : OPTIONAL IfcDateTime;
    ///   EarlyDate : OPTIONAL IfcDateTime;
    ///   LateDate : OPTIONAL IfcDateTime;
    ///   ScheduleDate : OPTIONAL IfcDateTime;
    /// END_ENTITY;
    /// </pre>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEventTime : IfcSchedulingTime
    {
        /// <summary>
        /// Date on which the event is actually completed or happened.
        /// </summary>
        /// <value>OPTIONAL</value>
        [zkb]
        public Types.IfcDateTime ActualDate { get; set; }



        /// <summary>
        /// Earliest date on which the event is allowed to start or happen.
        /// </summary>
        /// <value>OPTIONAL</value>
        [zkb]
        public Types.IfcDateTime EarlyDate { get; set; }



        /// <summary>
        /// Latest date on which the event can be completed or can happen.
        /// </summary>
        /// <value>OPTIONAL</value>
        [zkb]
        public Types.IfcDateTime LateDate { get; set; }



        /// <summary>
        /// Scheduled date on which the event is planned to start or happen.
        /// </summary>
        /// <value>OPTIONAL</value>
        [zkb]
        public Types.IfcDateTime ScheduleDate { get; set; }


    } // IfcEventTime

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
