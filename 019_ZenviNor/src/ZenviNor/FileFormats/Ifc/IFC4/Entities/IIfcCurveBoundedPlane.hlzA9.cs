using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCurveBoundedPlane4 : IfcBoundedSurface4
    {
        [EntityAttribute]
        public IfcPlane4 BasisSurface { get; set; }

        [EntityAttribute]
        public IfcCurve4 OuterBoundary { get; set; }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCurve4))]
        public IfcCollection<IfcCurve4> InnerBoundaries { get; set; }
    }
}
