namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcAirToAirHeatRecoveryTypeEnum2X3
    {
        FIXEDPLATECOUNTERFLOWEXCHANGER = 0,
        FIXEDPLATECROSSFLOWEXCHANGER = 1,
        FIXEDPLATEPARALLELFLOWEXCHANGER = 2,
        ROTARYWHEEL = 3,
        RUNAROUNDCOILLOOP = 4,
        HEATPIPE = 5,
        TWINTOWERENTHALPYRECOVERYLOOPS = 6,
        THERMOSIPHONSEALEDTUBEHEATEXCHANGERS = 7,
        THERMOSIPHONCOILTYPEHEATEXCHANGERS = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10
    }
}
