using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcConnectionCurveGeometry4 : IfcConnectionGeometry4
    {
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurveOrEdgeCurve4 CurveOnRelatingElement{get; set;} 

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurveOrEdgeCurve4 CurveOnRelatedElement{get; set;} 
    }
}
