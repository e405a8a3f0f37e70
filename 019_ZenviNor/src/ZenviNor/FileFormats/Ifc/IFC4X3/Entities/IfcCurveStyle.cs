namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// A style that defines the appearance of curveswithin the context of a representedarea.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCurveStyle : IfcPresentationStyle
{
    /// <summary>
    /// Name of the curve font.
    /// </summary>

    [zkb]
    public IfcCurveFontOrScaledCurveFontSelect CurveFont
    {
        get;
        set;
    }


    /// <summary>
    /// Thickness of the curve.If omitted take the user selected width as the curve width at thetying, or the default width for curves.
    /// </summary>
    [zkb]
    public IfcSizeSelect CurveWidth
    {
        get;
        set;
    }


    /// <summary>
    /// Colour of the curve.
    /// </summary>
    [zkb]
    public IfcColour CurveColour
    {
        get;
        set;
    }


    /// <summary>
    /// Switch indicating whether the curve font is to be invoked in the 3D modeling space or the 2D drafting space.
    /// </summary>
    [zkb]
    public IfcBoolean ModelOrDraughting
    {
        get;
        set;
    }

}
