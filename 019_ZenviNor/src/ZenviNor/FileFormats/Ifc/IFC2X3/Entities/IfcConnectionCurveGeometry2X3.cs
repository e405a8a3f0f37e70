using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcConnectionCurveGeometry2X3 : IfcConnectionGeometry2X3
    {
        //public properties

        //3.2.3.3  Entity IfcConnectionCurveGeometry

        [EntityAttribute]
        public IfcCurveOrEdgeCurve2X3 CurveOnRelatingElement { get; set; }	//IfcCurveOrEdgeCurve2X3

        [EntityAttribute]
        public IfcCurveOrEdgeCurve2X3 CurveOnRelatedElement { get; set; }	//IfcCurveOrEdgeCurve2X3
    }
}
