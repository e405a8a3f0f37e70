using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcEvaporator
    ///	SUBTYPE OF (IfcEnergyConversionDevice);
    ///   PredefinedType : OPTIONAL IfcEvaporatorTypeEnum;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEvaporator : IfcEnergyConversionDevice
    {
        /// <summary>
        /// PredefinedType attribute of entity IfcEvaporator
        /// </summary>
        [zkb]
        public Types.IfcEvaporatorTypeEnum? PredefinedType { get; set; }


    } // IfcEvaporator

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
