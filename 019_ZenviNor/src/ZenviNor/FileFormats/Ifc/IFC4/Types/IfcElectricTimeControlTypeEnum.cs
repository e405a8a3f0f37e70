using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricTimeControlTypeEnum
    {
        TIMECLOCK ,
        TIMEDELAY ,
        RELAY ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcElectricTimeControlTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
