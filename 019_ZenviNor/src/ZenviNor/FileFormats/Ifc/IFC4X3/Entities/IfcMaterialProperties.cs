using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///Supertype: <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcExtendedProperties" />
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialProperties : IfcExtendedProperties
    {
        private IfcMaterialDefinition material;

        /// <summary>
///Reference to the <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialDefinition" /> that this set of material properties refer to.
///</summary>
        [IfcAttribute]
        public IfcMaterialDefinition Material
        {
            get => this.material;
            set => this.material = value;
        }
    }
}
