using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcConnectionPointEccentricity4 : IfcConnectionPointGeometry4
    {
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4 EccentricityInX{get; set;} 

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4 EccentricityInY{get; set;} 

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4 EccentricityInZ{get; set;} 
    }
}
