using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///Use definition of a material profile set. It established the reference used to measure the material profile offset.
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialProfileSetUsage : IfcMaterialUsageDefinition
    {
        private IfcMaterialProfileSet forProfileSet;
        private IfcCardinalPointReference cardinalPoint;
        private IfcPositiveLengthMeasure referenceExtent;

        /// <summary>
///Material Profile Set to which this usage definition applies.
///</summary>
        /// <remarks>
///Definition from IAI: Select the <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialProfileSet" /> to which this usage definition applies.
///</remarks>
        [IfcAttribute]
        public IfcMaterialProfileSet ForProfileSet
        {
            get => this.forProfileSet;
            set => this.forProfileSet = value;
        }

        /// <summary>
///<para>
///Cardinal point reference for the profile set w.r.t. the reference curve.
///</para>
///</summary>
        [IfcAttribute]
        public IfcCardinalPointReference CardinalPoint
        {
            get => this.cardinalPoint;
            set => this.cardinalPoint = value;
        }

        /// <summary>
///Reference length from which the material profiles are drawn.
///</summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure ReferenceExtent
        {
            get => this.referenceExtent;
            set => this.referenceExtent = value;
        }
    }
}
