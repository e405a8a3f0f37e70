/*
 * Lists the predefined flow instrument kinds with explicit values 0 through 9, ending with
 * USERDEFINED (8) and NOTDEFINED (9).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined types of flow instrument.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFlowInstrumentTypeEnum
    {
        
        /// <summary>
        /// This is value 0, so an unset field of this type reads as PRESSUREGAUGE, not NOTDEFINED.
        /// </summary>
        PRESSUREGAUGE = 0,
        
        THERMOMETER = 1,
        
        AMMETER = 2,
        
        FREQUENCYMETER = 3,
        
        POWERFACTORMETER = 4,
        
        PHASEANGLEMETER = 5,
        
        VOLTMETER_PEAK = 6,
        
        VOLTMETER_RMS = 7,
        
        USERDEFINED = 8,
        
        NOTDEFINED = 9,
    }

}
