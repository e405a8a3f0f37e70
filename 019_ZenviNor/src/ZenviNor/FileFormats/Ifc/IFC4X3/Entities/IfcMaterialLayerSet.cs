using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///A set of material layers, with an optional name and description.
    ///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialLayerSet : IfcMaterialDefinition
    {
        private IfcCollection<IfcMaterialLayer> materialLayers;
        private IfcLabel layerSetName;
        private IfcText description;

        /// <summary>
///Ordered list of material layers, from exterior for external wall to interior for internal walls.
///</summary>
        /// <remarks>
///Definition from IAI: IfcMaterialLayer : A specification of a single material layer in a material layer set. References the material being used. Its thickness defines how much the material contributes to the overall thickness of a wall.
///</remarks>
        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcMaterialLayer))]
        public IfcCollection<IfcMaterialLayer> MaterialLayers
        {
            get => this.materialLayers;
            set => this.materialLayers = value;
        }

        /// <summary>
///The name by which the material layer set is known.
///</summary>
        [IfcAttribute]
        public IfcLabel LayerSetName
        {
            get => this.layerSetName;
            set => this.layerSetName = value;
        }

        /// <summary>
///Definition from IAI: The definition of a material layer set.
///</summary>
        [IfcAttribute]
        public IfcText Description
        {
            get => this.description;
            set => this.description = value;
        }
    }
}
