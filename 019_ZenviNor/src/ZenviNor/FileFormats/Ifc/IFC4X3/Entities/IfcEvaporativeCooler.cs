using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcEvaporativeCooler
    ///	SUBTYPE OF (IfcEnergyConversionDevice);
    ///   PredefinedType : OPTIONAL IfcEvaporativeCoolerTypeEnum;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEvaporativeCooler : IfcEnergyConversionDevice
    {
        /// <summary>
        /// PredefinedType attribute of entity IfcEvaporativeCooler
        /// </summary>
        [zkb]
        public Types.IfcEvaporativeCoolerTypeEnum? PredefinedType { get; set; }


    } // IfcEvaporativeCooler

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
