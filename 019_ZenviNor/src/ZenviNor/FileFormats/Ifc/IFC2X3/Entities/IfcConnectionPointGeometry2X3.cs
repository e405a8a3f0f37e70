using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcConnectionPointGeometry2X3 : IfcConnectionGeometry2X3
    {
        //public properties

        //3.2.3.4  Entity IfcConnectionPointGeometry

        [EntityAttribute]
        public IfcPointOrVertexPoint2X3 PointOnRelatingElement { get; set; }	//IfcPointOrVertexPoint2X3

        [EntityAttribute]
        public IfcPointOrVertexPoint2X3 PointOnRelatedElement { get; set; }	//IfcPointOrVertexPoint2X3
    }
}
