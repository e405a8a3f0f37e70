using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Common;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
///<summary>
/// Entity IfcMechanicalConcreteMaterialProperties2X3, defined in IFC Release: IFC2x3</summary>
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMechanicalConcreteMaterialProperties2X3 : IfcMechanicalMaterialProperties2X3
    {
        private IfcPressureMeasure2X3 compressiveStrength;
        private IfcPositiveLengthMeasure2X3 maxAggregateSize;
        private IfcText2X3 admixturesDescription;
        private IfcText2X3 workability;
        private IfcNormalisedRatioMeasure2X3 protectivePoreRatio;
        private IfcText2X3 waterImpermeability;

        /// <summary>
        /// Optional property with index 0;
    /// Get: CompressiveStrength </summary>
        [EntityAttributeAttribute()]
        public IfcPressureMeasure2X3 CompressiveStrength
        {
            get { return this.compressiveStrength; }
            set { this.compressiveStrength = value; }
        }
        /// <summary>
        /// Optional property with index 1;
    /// Get: MaxAggregateSize </summary>
        [EntityAttributeAttribute()]
        public IfcPositiveLengthMeasure2X3 MaxAggregateSize
        {
            get { return this.maxAggregateSize; }
            set { this.maxAggregateSize = value; }
        }
        /// <summary>
        /// Optional property with index 2;
    /// Get: AdmixturesDescription </summary>
        [EntityAttributeAttribute()]
        public IfcText2X3 AdmixturesDescription
        {
            get { return this.admixturesDescription; }
            set { this.admixturesDescription = value; }
        }
        /// <summary>
        /// Optional property with index 3;
    /// Get: Workability </summary>
        [EntityAttributeAttribute()]
        public IfcText2X3 Workability
        {
            get { return this.workability; }
            set { this.workability = value; }
        }
        /// <summary>
        /// Optional property with index 4;
    /// Get: ProtectivePoreRatio </summary>
        [EntityAttributeAttribute()]
        public IfcNormalisedRatioMeasure2X3 ProtectivePoreRatio
        {
            get { return this.protectivePoreRatio; }
            set { this.protectivePoreRatio = value; }
        }
        /// <summary>
        /// Optional property with index 5;
    /// Get: WaterImpermeability </summary>
        [EntityAttributeAttribute()]
        public IfcText2X3 WaterImpermeability
        {
            get { return this.waterImpermeability; }
            set { this.waterImpermeability = value; }
        }
    }
}
