namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    using System;
    using System.CodeDom.Compiler;
    using MessagePack;
    
    /// <summary>IFC Enum Type: IfcFlowInstrumentTypeEnum</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFlowInstrumentTypeEnum
    {
        AMMETER,
        
        COMBINED,
        
        FREQUENCYMETER,
        
        PHASEANGLEMETER,
        
        POWERFACTORMETER,
        
        PRESSUREGAUGE,
        
        THERMOMETER,
        
        VOLTMETER,
        
        VOLTMETER_PEAK,
        
        VOLTMETER_RMS,
        
        USERDEFINED,
        
        NOTDEFINED,
    }
}
