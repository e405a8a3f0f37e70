using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcEngineTypeEnum
    {
        EXTERNALCOMBUSTION ,
        INTERNALCOMBUSTION ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcEngineTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
