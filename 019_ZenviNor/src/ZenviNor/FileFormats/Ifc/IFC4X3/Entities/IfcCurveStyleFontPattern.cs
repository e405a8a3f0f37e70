namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// A pattern comprising a visible and an invisible segment length that can be used to draw curves.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCurveStyleFontPattern : IfcPresentationItem
{
    /// <summary>
    /// The length for which the pattern displays a visible segment.
    /// </summary>
    [zkb]
    public IfcLengthMeasure VisibleSegmentLength
    {
        get;
        set;
    }


    /// <summary>
    /// The length for which the pattern displays an invisible segment.
    /// </summary>
    [zkb]
    public IfcPositiveLengthMeasure InvisibleSegmentLength
    {
        get;
        set;
    }
}
