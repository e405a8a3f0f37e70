namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcActionSourceTypeEnum2X3
    {
        DEAD_LOAD_G = 0,
        COMPLETION_G1 = 1,
        LIVE_LOAD_Q = 2,
        SNOW_S = 3,
        WIND_W = 4,
        PRESTRESSING_P = 5,
        SETTLEMENT_U = 6,
        TEMPERATURE_T = 7,
        EARTHQUAKE_E = 8,
        FIRE = 9,
        IMPULSE = 10,
        IMPACT = 11,
        TRANSPORT = 12,
        ERECTION = 13,
        PROPPING = 14,
        SYSTEM_IMPERFECTION = 15,
        SHRINKAGE = 16,
        CREEP = 17,
        LACK_OF_FIT = 18,
        BUOYANCY = 19,
        ICE = 20,
        CURRENT = 21,
        WAVE = 22,
        RAIN = 23,
        BRAKES = 24,
        USERDEFINED = 25,
        NOTDEFINED = 26
    }
}
