namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// A curve that is bounded by a finite length of a parent curve geometry.Note:The ParentCurve supplies the geometric definition of the curve segment. The placement (curvaturel and SegmentStart) supplies the position along the parent curve where the curve segment is located.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCurveSegment : IfcSegment
{
    /// <summary>
    /// The offset distance from which the segment was originally placed in a parametric chain of segments.
    /// </summary>
    [zkb]
    public IfcPlacement Placement { get; set; }

    /// <summary>
    /// The parameter length of the parent curve from the base of the parametric chain to the start of the segment.
    /// </summary>
    [zkb]
    public IfcCurveMeasureSelect SegmentStart
    {
        get;
        set;
    }


    /// <summary>
    /// The parameter length of the segment from its start to its end point.
    /// </summary>
    [zkb]
    public IfcCurveMeasureSelect SegmentLength
    {
        get;
        set;
    }


    /// <summary>
    /// The parameter curve on which the segment is placed.
    /// </summary>
    [zkb]
    public IfcCurve ParentCurve
    {
        get;
        set;
    }

}
