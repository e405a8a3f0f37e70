using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcEngineType
    ///	SUBTYPE OF (IfcEnergyConversionDeviceType);
    ///   PredefinedType : OPTIONAL IfcEngineTypeEnum;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEngineType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// PredefinedType attribute of entity IfcEngineType
        /// </summary>
        [zkb]
        public Types.IfcEngineTypeEnum? PredefinedType { get; set; }


    } // IfcEngineType

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
