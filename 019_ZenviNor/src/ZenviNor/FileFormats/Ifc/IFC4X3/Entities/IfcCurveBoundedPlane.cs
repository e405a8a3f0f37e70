namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// A plane bounded by an outer boundary and holes bounded by inner boundaries.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCurveBoundedPlane : IfcBoundedSurface
{
    /// <summary>
    /// The basis surface is the plane that defines the geometrical extension of the plane segment. The attribute applies to the subtype instance of IfcPlane only.
    /// </summary>
    [zkb]
    public IfcPlane BasisSurface
    {
        get;
        set;
    }


    /// <summary>
    /// The outer boundary of the plane segment. Typically this curve is a segmented line or a rectangle. In the latter case the surface can also be defined by IfcRectangularSurface.
    /// </summary>
    [zkb]
    public IfcCurve OuterBoundary
    {
        get;
        set;
    }


    /// <summary>
    /// An ordered set of inner boundaries (holes bounded by curves) of the plane segment. This attribute can be omitted or left empty if there are no holes.
    /// </summary>
    [zkb]
    [yzj(fsyq = typeof(IfcCurve))]
    public IfcCollection<IfcCurve> InnerBoundaries
    {
        get;
        set;
    }
}
