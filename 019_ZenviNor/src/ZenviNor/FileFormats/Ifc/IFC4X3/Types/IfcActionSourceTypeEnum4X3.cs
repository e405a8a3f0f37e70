namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    /// <summary>
    /// DEFINITION:   Describes the nature of an external action, force or disturbance on the uniform displacement and
    /// deformation behavior acting on an element.
    /// </summary>
    /// <remarks>
    /// IFC4 change:  DEAD_LOAD_G  is the preferred mnemonic of DEAD_LOAD.
    /// 
    /// Immediately rename to replace mnemonics in re-resources.
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcActionSourceTypeEnum4X3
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
        NOTDEFINED
    }
}
