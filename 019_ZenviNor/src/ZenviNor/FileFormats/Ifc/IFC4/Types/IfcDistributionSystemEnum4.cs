namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Provides the allowed types for distribution systems.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcDistributionSystemEnum4
{
    AIRCONDITIONING,
    AUDIOVISUAL,
    CHEMICAL,
    CHILLEDWATER,
    COMMUNICATION,
    COMPRESSEDAIR,
    CONDENSERWATER,
    CONTROL,
    CONVEYING,
    DATA,
    DISPOSAL,
    DOMESTICCOLDWATER,
    DOMESTICHOTWATER,
    DRAINAGE,
    EARTHING,
    ELECTRICAL,
    ELECTROACOUSTIC,
    EXHAUST,
    FIREPROTECTION,
    FUEL,
    GAS,
    HAZARDOUS,
    HEATING,
    LIGHTING,
    LIGHTNINGPROTECTION,
    MUNICIPALSOLIDWASTE,
    OIL,
    OPERATIONAL,
    POWERGENERATION,
    RAINWATER,
    REFRIGERATION,
    SECURITY,
    SEWAGE,
    SIGNAL,
    STORMWATER,
    TELEPHONE,
    TV,
    VACUUM,
    VENT,
    VENTILATION,
    WASTEWATER,
    WATERSUPPLY,
    USERDEFINED,
    NOTDEFINED
}
