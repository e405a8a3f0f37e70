using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCurveStyleFont4 : IfcPresentationItem4
    {
        [EntityAttribute]
        public IfcLabel4 Name { get; set; }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCurveStyleFontPattern4))]
        public IfcCollection<IfcCurveStyleFontPattern4> PatternList { get; set; }
    }
}
