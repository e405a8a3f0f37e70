using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The IfcRail is used to define the rail element within the overall framework of a facility, or facility part.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRail : IfcBuiltElement
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRailTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of a rail element from which the type required may be set.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRailTypeEnum? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
