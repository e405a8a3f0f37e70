using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Common;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Entity IfcMaterialLayerSet2X3, defined in IFC Release: IFC2x3
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialLayerSet2X3 : IfcEntityBase
    {
        private IfcCollection<IfcMaterialLayer2X3> materialLayers;
        private IfcLabel2X3 layerSetName;
        /// <summary>
        /// Mandatory property with index 0;
        /// Get: MaterialLayers
        /// </summary>
        [EntityAttributeAttribute()]
        [TypeReference(TargetType = typeof(IfcMaterialLayer2X3))]
        public IfcCollection<IfcMaterialLayer2X3> MaterialLayers { get { return this.materialLayers; } set { this.materialLayers = value; } }
        /// <summary>
        /// Optional property with index 1;
        /// Get: LayerSetName
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcLabel2X3 LayerSetName { get { return this.layerSetName; } set { this.layerSetName = value; } }
    }
}
