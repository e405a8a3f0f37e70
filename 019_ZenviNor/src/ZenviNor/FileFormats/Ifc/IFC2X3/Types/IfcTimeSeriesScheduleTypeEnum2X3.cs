/*
 * Schedule periods ANNUAL 0 to DAILY 3, then USERDEFINED 4 and NOTDEFINED 5; default(T) gives
 * ANNUAL.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcTimeSeriesScheduleTypeEnum2X3
{
    ANNUAL,
    MONTHLY,
    WEEKLY,
    DAILY,
    USERDEFINED,
    NOTDEFINED
}
