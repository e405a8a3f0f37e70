using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCurveStyleFontAndScaling4 : IfcPresentationItem4
    {
        [EntityAttribute]
        public IfcLabel4 Name { get; set; }

        [EntityAttribute]
        public IfcCurveStyleFontSelect4 CurveFont { get; set; }

        [EntityAttribute]
        public IfcPositiveRatioMeasure4 CurveFontScaling { get; set; }
    }
}
