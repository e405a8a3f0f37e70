using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCylindricalSurface4 : IfcElementarySurface4
    {
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 Radius { get; set; }
    }
}
