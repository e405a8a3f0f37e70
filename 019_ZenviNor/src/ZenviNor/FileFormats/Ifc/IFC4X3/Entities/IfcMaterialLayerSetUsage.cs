using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///<para>
///Usage (or occurrence) of the layer set in an element representation.
///</para>
/// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialLayerSetUsage : IfcMaterialUsageDefinition
    {
        private IfcMaterialLayerSet forLayerSet;
        private IfcLayerSetDirectionEnum? layerSetDirection;
        private IfcDirectionSenseEnum? directionSense;
        private IfcLengthMeasure offsetFromReferenceLine;
        private IfcPositiveLengthMeasure referenceExtent;

        /// <summary>
///Layer set to which this usage definition applies.
///</summary>
        [IfcAttribute]
        public IfcMaterialLayerSet ForLayerSet
        {
            get => this.forLayerSet;
            set => this.forLayerSet = value;
        }

        /// <summary>
///Orientation of the layer set relative to the element's coordinate system.
///</summary>
        [IfcAttribute]
        public IfcLayerSetDirectionEnum? LayerSetDirection
        {
            get => this.layerSetDirection;
            set => this.layerSetDirection = value;
        }

        /// <summary>
///Sense in which the layers are applied along the layer set direction.
///</summary>
        [IfcAttribute]
        public IfcDirectionSenseEnum? DirectionSense
        {
            get => this.directionSense;
            set => this.directionSense = value;
        }

        /// <summary>
///In addition to the direction and sense orientation, an offset from 0.0 can be given to shift the position of the layer set.
///</summary>
        [IfcAttribute]
        public IfcLengthMeasure OffsetFromReferenceLine
        {
            get => this.offsetFromReferenceLine;
            set => this.offsetFromReferenceLine = value;
        }

        /// <summary>
///Extent of the element in the reference direction to which the layer set usage applies.
///</summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure ReferenceExtent
        {
            get => this.referenceExtent;
            set => this.referenceExtent = value;
        }
    }
}
