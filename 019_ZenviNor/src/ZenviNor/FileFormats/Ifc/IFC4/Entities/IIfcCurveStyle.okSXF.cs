using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCurveStyle4 : IfcPresentationStyle4
    {
        [EntityAttribute]
        public IfcCurveFontOrScaledCurveFontSelect4 CurveFont { get; set; }

        [EntityAttribute]
        public IfcSizeSelect4 CurveWidth { get; set; }

        [EntityAttribute]
        public IfcColour4 CurveColour { get; set; }

        [EntityAttribute]
        public IfcBoolean4 ModelOrDraughting { get; set; }
    }
}
