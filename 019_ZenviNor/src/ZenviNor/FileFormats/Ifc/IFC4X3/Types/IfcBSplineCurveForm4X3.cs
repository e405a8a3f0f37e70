namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcBSplineCurveForm4X3
{
    CIRCULAR_ARC,
    ELLIPTIC_ARC,
    HYPERBOLIC_ARC,
    PARABOLIC_ARC,
    POLYLINE_FORM,
    UNSPECIFIED
}
