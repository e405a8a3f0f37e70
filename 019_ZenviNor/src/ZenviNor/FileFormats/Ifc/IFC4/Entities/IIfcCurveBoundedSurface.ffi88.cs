using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCurveBoundedSurface4 : IfcBoundedSurface4
    {
        [EntityAttribute]
        public IfcSurface4 BasisSurface { get; set; }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcBoundaryCurve4))]
        public IfcCollection<IfcBoundaryCurve4> Boundaries { get; set; }

        [EntityAttribute]
        public IfcBoolean4 ImplicitOuter { get; set; }
    }
}
