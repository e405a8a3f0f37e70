/*
 * Heat recovery device kinds as constants 0 to 10 in listed order: the nine named kinds take 0 to
 * 8, USERDEFINED 9 and NOTDEFINED 10, and FIXEDPLATECOUNTERFLOWEXCHANGER is the default.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcAirToAirHeatRecoveryTypeEnum4
{
    FIXEDPLATECOUNTERFLOWEXCHANGER,
    FIXEDPLATECROSSFLOWEXCHANGER,
    FIXEDPLATEPARALLELFLOWEXCHANGER,
    ROTARYWHEEL,
    RUNAROUNDCOILLOOP,
    HEATPIPE,
    TWINTOWERENTHALPYRECOVERYLOOPS,
    THERMOSIPHONSEALEDTUBEHEATEXCHANGERS,
    THERMOSIPHONCOILTYPEHEATEXCHANGERS,
    USERDEFINED,
    NOTDEFINED
}
