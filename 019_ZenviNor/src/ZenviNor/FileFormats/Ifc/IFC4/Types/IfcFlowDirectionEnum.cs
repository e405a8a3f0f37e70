using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFlowDirectionEnum
    {
        SOURCE ,
        SINK ,
        SOURCEANDSINK ,
        NOTDEFINED ,
    } //--enum IfcFlowDirectionEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
