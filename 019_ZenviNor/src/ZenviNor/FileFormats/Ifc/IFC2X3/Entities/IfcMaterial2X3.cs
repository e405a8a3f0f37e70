using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Common;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Entity IfcMaterial2X3, defined in IFC Release: IFC2x3
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterial2X3 : IfcEntityBase
    {
        private IfcLabel2X3 name;
        /// <summary>
        /// Optional property with index 0;
        /// Get: Name
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcLabel2X3 Name { get { return this.name; } set { this.name = value; } }

        private bool IsRepresentedMaterialOf(IfcMaterialDefinitionRepresentation2X3 representation) { return representation.RepresentedMaterial != null && representation.RepresentedMaterial.Equals(this); }
        private bool IsClassifiedMaterialOf(IfcMaterialClassificationRelationship2X3 relationship) { return relationship.ClassifiedMaterial != null && relationship.ClassifiedMaterial.Equals(this); }
    }
}
