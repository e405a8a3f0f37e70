/*
 * Load action sources as int constants 0 to 26 in listed order; suffixes such as _G and _Q belong
 * to the names only, so DEAD_LOAD_G is 0, USERDEFINED 25 and NOTDEFINED 26.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcActionSourceTypeEnum4
{
    DEAD_LOAD_G,
    COMPLETION_G1,
    LIVE_LOAD_Q,
    SNOW_S,
    WIND_W,
    PRESTRESSING_P,
    SETTLEMENT_U,
    TEMPERATURE_T,
    EARTHQUAKE_E,
    FIRE,
    IMPULSE,
    IMPACT,
    TRANSPORT,
    ERECTION,
    PROPPING,
    SYSTEM_IMPERFECTION,
    SHRINKAGE,
    CREEP,
    LACK_OF_FIT,
    BUOYANCY,
    ICE,
    CURRENT,
    WAVE,
    RAIN,
    BRAKES,
    USERDEFINED,
    NOTDEFINED
}
