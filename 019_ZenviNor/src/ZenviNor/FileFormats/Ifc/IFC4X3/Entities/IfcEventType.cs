using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcEventType
    ///	SUBTYPE OF (IfcTypeProcess);
    ///   PredefinedType : OPTIONAL IfcEventTypeEnum;
    ///   EventTriggerType : OPTIONAL IfcEventTriggerTypeEnum;
    ///   UserDefinedEventTriggerType : OPTIONAL IfcLabel;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEventType : IfcTypeProcess
    {
        /// <summary>
        /// PredefinedType attribute of entity IfcEventType
        /// </summary>
        [zkb]
        public Types.IfcEventTypeEnum? PredefinedType { get; set; }



        /// <summary>
        /// EventTriggerType attribute of entity IfcEventType
        /// </summary>
        [zkb]
        public Types.IfcEventTriggerTypeEnum? EventTriggerType { get; set; }



        /// <summary>
        /// UserDefinedEventTriggerType attribute of entity IfcEventType
        /// </summary>
        [zkb]
        public Types.IfcLabel UserDefinedEventTriggerType { get; set; }


    } // IfcEventType

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
