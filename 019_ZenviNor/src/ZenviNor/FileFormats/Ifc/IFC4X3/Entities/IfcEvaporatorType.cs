using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcEvaporatorType
    ///	SUBTYPE OF (IfcEnergyConversionDeviceType);
    ///   PredefinedType : OPTIONAL IfcEvaporatorTypeEnum;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEvaporatorType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// PredefinedType attribute of entity IfcEvaporatorType
        /// </summary>
        [zkb]
        public Types.IfcEvaporatorTypeEnum? PredefinedType { get; set; }


    } // IfcEvaporatorType

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
