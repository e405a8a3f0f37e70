using ZenviNor.FileFormats.Ifc.Common;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Entity IfcMaterialDefinitionRepresentation2X3, defined in IFC Release: IFC2x3
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialDefinitionRepresentation2X3 : IfcProductRepresentation2X3
    {
        private IfcMaterial2X3 representedMaterial;
        /// <summary>
        /// Optional property with index 2;
        /// Get: RepresentedMaterial
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcMaterial2X3 RepresentedMaterial { get { return this.representedMaterial; } set { this.representedMaterial = value; } }
    }
}
