using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Common;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Entity IfcMaterialClassificationRelationship2X3, defined in IFC Release: IFC2x3
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialClassificationRelationship2X3 : IfcEntityBase
    {
        private IfcCollection<Types.IfcClassificationNotationSelect2X3> materialClassifications;
        private IfcMaterial2X3 classifiedMaterial;
        /// <summary>
        /// Mandatory property with index 0;
        /// Get: MaterialClassifications
        /// </summary>
        [EntityAttributeAttribute()]
        [TypeReference(TargetType = typeof(Types.IfcClassificationNotationSelect2X3))]
        public IfcCollection<Types.IfcClassificationNotationSelect2X3> MaterialClassifications { get { return this.materialClassifications; } set { this.materialClassifications = value; } }
        /// <summary>
        /// Mandatory property with index 1;
        /// Get: ClassifiedMaterial
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcMaterial2X3 ClassifiedMaterial { get { return this.classifiedMaterial; } set { this.classifiedMaterial = value; } }
    }
}
