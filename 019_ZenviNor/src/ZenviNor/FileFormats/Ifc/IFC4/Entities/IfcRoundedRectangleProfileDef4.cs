using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcRoundedRectangleProfileDef4 : IfcRectangleProfileDef4
    {

        private IfcPositiveLengthMeasure4 roundingRadius;


        [EntityAttribute]
        public IfcPositiveLengthMeasure4 RoundingRadius
        {
            get { return this.roundingRadius; }
            set { this.roundingRadius = value; }
        }
    }
}
