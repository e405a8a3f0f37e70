namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// <p>The surface IfcCurveBoundedSurface is a surface bounded by curves. The bounding curves are defined in the &quot;materialized&quot; 3D space and project onto the basis surface. Together they define a portion of the face, i.e., the bounded face. The outer bound of the face is given by the outer boundary curve. It is the single curve, if the face has no holes, or the first to be given from a set of curves. The inner bounds of the face, i.e., the holes, are given by the remaining curves. There is no limitation with regard to the lengths of the bounding curves: they may be arbitrarily long or short.Figure 3‑145: Curve Bounded Surfaces Illustrations (IfcCurveBoundedSurface), and Figure 3- 146: Examples for Bounded Face (IfcBoundedSurface),depicts a surface bounded by two curves.</p>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCurveBoundedSurface : IfcBoundedSurface
{
    /// <summary>
    /// <p>The surface on which the composite curve is placed. The subtype of IfcPlane (of the IfcElementarySurface supertype) may be used, if the whole plane shall be bounded.</p>
    /// </summary>
    [zkb]
    public IfcSurface BasisSurface
    {
        get;
        set;
    }


    /// <summary>
    /// <p>List of non-overlapping boundaries of the plane curve bounded plane instance.</p>
    /// </summary>
    [zkb]
    [yzj(fsyq = typeof(IfcBoundaryCurve))]
    public IfcCollection<IfcBoundaryCurve> Boundaries
    {
        get;
        set;
    }


    /// <summary>
    /// <p>An indication whether an implicit outer boundary to the curve is implied. I.e. in case of a cylindrical surface, the cylinder is cut twice by the boundary curves to form a single outer boundary, then the ImplicitOpenBoundary need to be set to TRUE meaning, that the first (and only one) boundary curve is used to form that implicit curve bounded plane. In case of a cylindrical segment (with two curves) the boundary need to be set to FALSE.</p>
    /// </summary>
    [zkb]
    public IfcBoolean ImplicitOuter
    {
        get;
        set;
    }
}
