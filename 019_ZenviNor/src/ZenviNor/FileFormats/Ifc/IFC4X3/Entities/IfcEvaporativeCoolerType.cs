using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcEvaporativeCoolerType
    ///	SUBTYPE OF (IfcEnergyConversionDeviceType);
    ///   PredefinedType : OPTIONAL IfcEvaporativeCoolerTypeEnum;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEvaporativeCoolerType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// PredefinedType attribute of entity IfcEvaporativeCoolerType
        /// </summary>
        [zkb]
        public Types.IfcEvaporativeCoolerTypeEnum? PredefinedType { get; set; }


    } // IfcEvaporativeCoolerType

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
