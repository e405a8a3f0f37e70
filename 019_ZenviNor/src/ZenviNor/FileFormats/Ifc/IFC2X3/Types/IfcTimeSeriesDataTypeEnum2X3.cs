/*
 * Time series data kinds numbered 0 to 6; NOTDEFINED at 6 is the only catch-all since USERDEFINED
 * is absent, and CONTINUOUS is the default.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcTimeSeriesDataTypeEnum2X3
{
    CONTINUOUS,
    DISCRETE,
    DISCRETEBINARY,
    PIECEWISEBINARY,
    PIECEWISECONSTANT,
    PIECEWISECONTINUOUS,
    NOTDEFINED
}
