using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcDerivedUnitElement4 : IfcEntityBase
    {
        [EntityAttribute]
        public IfcNamedUnit4 Unit { get; set; }

        [EntityAttribute]
        public long Exponent { get; set; }
    }
}
