using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricMotorTypeEnum
    {
        DC ,
        INDUCTION ,
        POLYPHASE ,
        RELUCTANCESYNCHRONOUS ,
        SYNCHRONOUS ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcElectricMotorTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
