using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFlowMeterTypeEnum
    {
        ENERGYMETER ,
        GASMETER ,
        OILMETER ,
        WATERMETER ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcFlowMeterTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
