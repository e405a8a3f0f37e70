using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcEvent
    ///	SUBTYPE OF (IfcProcess);
    ///   PredefinedType : OPTIONAL IfcEventTypeEnum;
    ///   EventTriggerType : OPTIONAL IfcEventTriggerTypeEnum;
    ///   UserDefinedEventTriggerType : OPTIONAL IfcLabel;
    ///   EventOccurenceTime : IfcEventTime;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEvent : IfcProcess
    {
        /// <summary>
        /// PredefinedType attribute of entity IfcEvent
        /// </summary>
        [zkb]
        public Types.IfcEventTypeEnum? PredefinedType { get; set; }



        /// <summary>
        /// EventTriggerType attribute of entity IfcEvent
        /// </summary>
        [zkb]
        public Types.IfcEventTriggerTypeEnum? EventTriggerType { get; set; }



        /// <summary>
        /// UserDefinedEventTriggerType attribute of entity IfcEvent
        /// </summary>
        [zkb]
        public Types.IfcLabel UserDefinedEventTriggerType { get; set; }



        /// <summary>
        /// EventOccurenceTime attribute of entity IfcEvent
        /// </summary>
        [zkb]
        public IfcEventTime EventOccurenceTime { get; set; }


    } // IfcEvent

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
