using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Common;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
///<summary>
/// Entity IfcMechanicalFastener2X3, defined in IFC Release: IFC2x3</summary>
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMechanicalFastener2X3 : IfcFastener2X3
    {
        private IfcPositiveLengthMeasure2X3 nominalDiameter;
        private IfcPositiveLengthMeasure2X3 nominalLength;

        /// <summary>
        /// Optional property with index 2;
    /// Get: NominalDiameter </summary>
        [EntityAttributeAttribute()]
        public IfcPositiveLengthMeasure2X3 NominalDiameter
        {
            get { return this.nominalDiameter; }
            set { this.nominalDiameter = value; }
        }
        /// <summary>
        /// Optional property with index 3;
    /// Get: NominalLength </summary>
        [EntityAttributeAttribute()]
        public IfcPositiveLengthMeasure2X3 NominalLength
        {
            get { return this.nominalLength; }
            set { this.nominalLength = value; }
        }
    }
}
