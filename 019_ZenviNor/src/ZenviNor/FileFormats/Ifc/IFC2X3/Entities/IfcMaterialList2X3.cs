using ZenviNor.FileFormats.Ifc.Common;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Entity IfcMaterialList2X3, defined in IFC Release: IFC2x3
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialList2X3 : IfcEntityBase
    {
        private IfcCollection<IfcMaterial2X3> materials;
        /// <summary>
        /// Mandatory property with index 0;
        /// Get: Materials
        /// </summary>
        [EntityAttributeAttribute()]
        [TypeReference(TargetType = typeof(IfcMaterial2X3))]
        public IfcCollection<IfcMaterial2X3> Materials { get { return this.materials; } set { this.materials = value; } }
    }
}
