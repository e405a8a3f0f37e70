namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// A composite linear pattern that can be used to <a name="D112" id="D112">draw</a> curves.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCurveStyleFont : IfcPresentationItem
{
    /// <summary>
    /// The name for the font.
    /// </summary>
    [zkb]
    public IfcLabel Name
    {
        get;
        set;
    }


    /// <summary>
    /// The list of individual curve style font pattern components that comprise this curve font.
    /// </summary>
    [zkb]
    [yzj(fsyq = typeof(IfcCurveStyleFontPattern))]
    public IfcCollection<IfcCurveStyleFontPattern> PatternList
    {
        get;
        set;
    }
}
