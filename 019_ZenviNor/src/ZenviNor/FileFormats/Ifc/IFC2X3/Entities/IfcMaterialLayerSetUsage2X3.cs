using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Common;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Entity IfcMaterialLayerSetUsage2X3, defined in IFC Release: IFC2x3
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialLayerSetUsage2X3 : IfcEntityBase
    {
        private IfcMaterialLayerSet2X3 forLayerSet;
        private IfcLayerSetDirectionEnum2X3? layerSetDirection;
        private IfcDirectionSenseEnum2X3? directionSense;
        private IfcLengthMeasure2X3 offsetFromReferenceLine;
        /// <summary>
        /// Mandatory property with index 1;
        /// Get: ForLayerSet
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcMaterialLayerSet2X3 ForLayerSet { get { return this.forLayerSet; } set { this.forLayerSet = value; } }
        /// <summary>
        /// Mandatory property with index 2;
        /// Get: LayerSetDirection
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcLayerSetDirectionEnum2X3? LayerSetDirection { get { return this.layerSetDirection; } set { this.layerSetDirection = value; } }
        /// <summary>
        /// Mandatory property with index 3;
        /// Get: DirectionSense
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcDirectionSenseEnum2X3? DirectionSense { get { return this.directionSense; } set { this.directionSense = value; } }
        /// <summary>
        /// Optional property with index 4;
        /// Get: OffsetFromReferenceLine
        /// </summary>
        [EntityAttributeAttribute()]
        public IfcLengthMeasure2X3 OffsetFromReferenceLine { get { return this.offsetFromReferenceLine; } set { this.offsetFromReferenceLine = value; } }
    }
}
