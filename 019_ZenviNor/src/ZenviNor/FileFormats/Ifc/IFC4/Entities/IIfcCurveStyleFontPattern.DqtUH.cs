using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCurveStyleFontPattern4 : IfcPresentationItem4
    {
        [EntityAttribute]
        public IfcLengthMeasure4 VisibleSegmentLength { get; set; }

        [EntityAttribute]
        public IfcPositiveLengthMeasure4 InvisibleSegmentLength { get; set; }
    }
}
