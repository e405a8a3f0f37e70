using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcEvaporatorTypeEnum
    {
        DIRECTEXPANSION ,
        DIRECTEXPANSIONSHELLANDTUBE ,
        DIRECTEXPANSIONTUBEINTUBE ,
        DIRECTEXPANSIONBRAZEDPLATE ,
        FLOODEDSHELLANDTUBE ,
        SHELLANDCOIL ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcEvaporatorTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
