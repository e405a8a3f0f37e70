namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcBSplineCurveForm entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBSplineCurveForm
    {
        POLYLINE_FORM = 0,
        CIRCULAR_ARC = 1,
        ELLIPTIC_ARC = 2,
        PARABOLIC_ARC = 3,
        HYPERBOLIC_ARC = 4,
        UNSPECIFIED = 5,
    }
}
