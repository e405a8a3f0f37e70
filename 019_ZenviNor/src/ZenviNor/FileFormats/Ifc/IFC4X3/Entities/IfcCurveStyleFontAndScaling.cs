namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// Attributes for curve font that is a composite <a name="D113" id="D113">linear pattern</a> and a scale that together define a specific curve font.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCurveStyleFontAndScaling : IfcPresentationItem
{
    /// <summary>
    /// The name for this instance.
    /// </summary>
    [zkb]
    public IfcLabel Name
    {
        get;
        set;
    }


    /// <summary>
    /// For a curve the individual components of the curve&apos;s linear pattern, for colour the curves colour.
    /// </summary>
    [zkb]
    public IfcCurveStyleFontSelect CurveStyleFont
    {
        get;
        set;
    }


    /// <summary>
    /// A measure value which defines the size of the curve font in relation to the curve size.
    /// </summary>
    [zkb]
    public IfcPositiveRatioMeasure CurveFontScaling
    {
        get;
        set;
    }
}
