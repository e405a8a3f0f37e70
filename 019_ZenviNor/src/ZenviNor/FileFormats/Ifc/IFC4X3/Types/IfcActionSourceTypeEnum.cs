namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcActionSourceTypeEnum
    {
        BRAKES,
        BUOYANCY,
        COMPLETION_G1,
        CREEP,
        CURRENT,
        DEAD_LOAD_G,
        EARTHQUAKE_E,
        ERECTION,
        FIRE,
        ICE,
        IMPACT,
        IMPULSE,
        LACK_OF_FIT,
        LIVE_LOAD_Q,
        PRESTRESSING_P,
        PROPPING,
        RAIN,
        SETTLEMENT_U,
        SHRINKAGE,
        SNOW_S,
        SYSTEM_IMPERFECTION,
        TEMPERATURE_T,
        TRANSPORT,
        WAVE,
        WIND_W,
        USERDEFINED,
        NOTDEFINED,
    }
}
