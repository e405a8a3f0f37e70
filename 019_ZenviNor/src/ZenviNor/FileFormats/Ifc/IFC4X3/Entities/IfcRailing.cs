using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The entity IfcRailing defines a vertical structure that is open to the side or partially open and consists of one or more (usually vertical) bars or an open structure between a solid balustrade or low wall and the handrail or balusters.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRailing : IfcBuiltElement
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRailingTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of railing element from which the type required may be set.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRailingTypeEnum? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
