namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcAirToAirHeatRecoveryTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcAirToAirHeatRecoveryTypeEnum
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
        NOTDEFINED = 10,
    }
}
