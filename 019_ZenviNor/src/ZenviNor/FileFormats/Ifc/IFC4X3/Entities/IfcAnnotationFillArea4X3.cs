using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcAnnotationFillArea4X3 : IfcGeometricRepresentationItem4X3
    {

        [EntityAttribute]
        public IfcCurve4X3 OuterBoundary { get; set; }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCurve4X3))]
		public IfcCollection<IfcCurve4X3> InnerBoundaries { get; set; }
	}
}
