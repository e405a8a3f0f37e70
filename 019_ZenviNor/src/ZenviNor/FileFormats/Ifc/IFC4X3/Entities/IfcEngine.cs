using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcEngine
    ///	SUBTYPE OF (IfcEnergyConversionDevice);
    ///   PredefinedType : OPTIONAL IfcEngineTypeEnum;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEngine : IfcEnergyConversionDevice
    {
        /// <summary>
        /// PredefinedType attribute of entity IfcEngine
        /// </summary>
        [zkb]
        public Types.IfcEngineTypeEnum? PredefinedType { get; set; }


    } // IfcEngine

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
