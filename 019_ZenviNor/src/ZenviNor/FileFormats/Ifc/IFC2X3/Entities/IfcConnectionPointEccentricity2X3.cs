using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcConnectionPointEccentricity2X3 : IfcConnectionPointGeometry2X3
    {
        //public properties

        //3.2.3.5  Entity IfcConnectionPointEccentricity

        [EntityAttribute]
        public IfcLengthMeasure2X3 EccentricityInX { get; set; }	//IfcLengthMeasure2X3

        [EntityAttribute]
        public IfcLengthMeasure2X3 EccentricityInY { get; set; }	//IfcLengthMeasure2X3

        [EntityAttribute]
        public IfcLengthMeasure2X3 EccentricityInZ { get; set; }	//IfcLengthMeasure2X3
    }
}
