using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcHeatExchangerTypeEnum
    {
        PLATE ,
        SHELLANDTUBE ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcHeatExchangerTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
