using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDataOriginEnum
    {
        MEASURED ,
        PREDICTED ,
        SIMULATED ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDataOriginEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
