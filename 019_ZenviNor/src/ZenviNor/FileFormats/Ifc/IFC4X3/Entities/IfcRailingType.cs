using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcRailingType defines the standardized specification for IfcRailing.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRailingType : IfcBuiltElementType
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRailingTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of a railing element type from which the type required may be set.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRailingTypeEnum? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
