/*
 * B-spline curve forms POLYLINE_FORM 0 through HYPERBOLIC_ARC 4 and UNSPECIFIED 5; a default value
 * is POLYLINE_FORM, not UNSPECIFIED.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcBSplineCurveForm4
{
    POLYLINE_FORM,
    CIRCULAR_ARC,
    ELLIPTIC_ARC,
    PARABOLIC_ARC,
    HYPERBOLIC_ARC,
    UNSPECIFIED
}
