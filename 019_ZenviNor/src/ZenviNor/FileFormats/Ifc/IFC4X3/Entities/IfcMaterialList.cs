using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///A list of materials.
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialList : IfcEntityBase
    {
        private IfcCollection<IfcMaterial> materials;

        /// <summary>
///The materials in the list.
///</summary>
        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcMaterial))]
        public IfcCollection<IfcMaterial> Materials
        {
            get => this.materials;
            set => this.materials = value;
        }
    }
}
