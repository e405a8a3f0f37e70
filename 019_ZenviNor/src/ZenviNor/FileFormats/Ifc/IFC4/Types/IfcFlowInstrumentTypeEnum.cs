using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFlowInstrumentTypeEnum
    {
        PRESSUREGAUGE ,
        THERMOMETER ,
        AMMETER ,
        FREQUENCYMETER ,
        POWERFACTORMETER ,
        PHASEANGLEMETER ,
        VOLTMETER_PEAK ,
        VOLTMETER_RMS ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcFlowInstrumentTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
