using ZenviNor.FileFormats.Ifc.Common;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Entity IfcMaterialProperties2X3, defined in IFC Release: IFC2x3
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcMaterialProperties2X3 : IfcEntityBase
    {
        private IfcMaterial2X3 material;
        /// <summary>
        /// Mandatory property with index 0;
        /// Get: Material
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcMaterial2X3 Material { get { return this.material; } set { this.material = value; } }
    }
}
