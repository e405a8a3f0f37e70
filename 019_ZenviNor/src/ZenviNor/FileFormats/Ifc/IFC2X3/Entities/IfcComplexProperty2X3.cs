using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcComplexProperty2X3 : IfcProperty2X3
    {
        //public properties

        //6.2.3.2  Entity IfcComplexProperty

        [EntityAttribute]
        public IfcIdentifier2X3 UsageName { get; set; }	//IfcIdentifier2X3

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProperty2X3))]
        public IfcCollection<IfcProperty2X3> HasProperties { get; set; }	//LIST OF IfcProperty2X3
    }
}
