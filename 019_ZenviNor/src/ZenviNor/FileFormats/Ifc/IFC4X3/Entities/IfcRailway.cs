using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An IfcRailway is a facility used to provide transportation infrastructure for rail traffic.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRailway : IfcFacility
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRailwayTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of the construction of a railway element.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRailwayTypeEnum? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
