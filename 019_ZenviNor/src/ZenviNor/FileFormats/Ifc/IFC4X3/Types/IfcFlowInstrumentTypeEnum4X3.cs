namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFlowInstrumentTypeEnum4X3
    {
        AMMETER = 0,
        COMBINED = 1,
        FREQUENCYMETER = 2,
        PHASEANGLEMETER = 3,
        POWERFACTORMETER = 4,
        PRESSUREGAUGE = 5,
        THERMOMETER = 6,
        VOLTMETER = 7,
        VOLTMETER_PEAK = 8,
        VOLTMETER_RMS = 9,
        USERDEFINED = 10,
        NOTDEFINED = 11,
    }

}
