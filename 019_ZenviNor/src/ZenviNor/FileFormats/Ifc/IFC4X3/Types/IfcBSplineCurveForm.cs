namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBSplineCurveForm
    {
        CIRCULAR_ARC,
        ELLIPTIC_ARC,
        HYPERBOLIC_ARC,
        PARABOLIC_ARC,
        POLYLINE_FORM,
        UNSPECIFIED,
    }
}
