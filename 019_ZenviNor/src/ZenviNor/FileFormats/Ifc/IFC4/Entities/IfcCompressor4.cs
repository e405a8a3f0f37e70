using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCompressor4 : IfcFlowMovingDevice4
    {
        [EntityAttribute]
        public IfcCompressorTypeEnum4? PredefinedType{get; set;} 
    }
}
