namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcRoundedRectangleProfileDef Clas
/// </summary>
/// <remarks><para>A <strong>IfcRoundedRectangleProfileDef</strong> is a special case of a <a href="http://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2/HTML/schema/ifcprofileresource/lexical/ifcrectangleprofiledef.htm">IfcRectangleProfileDef</a>. The corners of the rectangle are rounded by circle arcs with a constant <a href="http://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2/HTML/schema/ifcprofileresource/lexical/ifcroundedrectangleprofiledef.htm#RoundingRadius">RoundingRadius</a>.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRoundedRectangleProfileDef : IfcRectangleProfileDef
{
    private IfcPositiveLengthMeasure roundingRadius;

    /// <summary>
    /// The radius of the <a href="http://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2/HTML/schema/ifcprofileresource/lexical/ifcarcintersectionpoint.htm">arcs</a> used for the rounding of the corners of the rectangle. 
    /// </summary>
    /// <remarks><para>The rounding radius is measured in the 2D profile space.
    /// </para>
    /// </remarks>
    [SchemaAttr]
    public IfcPositiveLengthMeasure RoundingRadius
    {
        get { return roundingRadius; }
        set { roundingRadius = value; }
    }
}
