using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceOfRevolution : IfcSweptSurface
    {
        private IfcAxis1Placement axisPosition;
        [IfcAttribute]
        public IfcAxis1Placement AxisPosition
        {
            get
            {
                return this.axisPosition;
            }

            set
            {
                this.axisPosition = value;
            }
        }
    }
}
