namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcSectionedSpine Class
/// </summary>
/// <remarks><para>This entity represents the geometric representation resource for sectioned solids. The start profile will be located at the first "Position" (the first IfcAxis2Placement3D in the SELECT list). This is the point on the start of the IfcCompositeCurve, with the profile oriented in the direction of the curve.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcSectionedSpine : IfcGeometricRepresentationItem, ISectionedSpineGeometry, IGeometricItem
{
    private IfcCompositeCurve spineCurve;
    private IfcCollection<IfcProfileDef> crossSections;
    private IfcCollection<IfcAxis2Placement3D> crossSectionPositions;

    IfcCollection<IProfileDefinition> ISectionedSpineGeometry.GetCrossSections() => this.CrossSections.Select<IProfileDefinition>(profile => profile);

    IfcCollection<IAxis2Placement3D> ISectionedSpineGeometry.GetCrossSectionPositions() => this.CrossSectionPositions.Select<IAxis2Placement3D>(position => position);

    /// <summary>
    /// A  composite curve that will provide the central axis of the swept shape.  The axis will pass through the profile center (often the centroid) at each profile position. The start of the composite curve shall correspond to the first "Position" on the "CrossSectionPositions" list (?).
    /// </summary>
    [SchemaAttr]
    public IfcCompositeCurve SpineCurve
    {
        get { return spineCurve; }
        set { spineCurve = value; }
    }

    /// <summary>
    /// The profiles. The order of the profiles in the list matches with the order of the positions in the <code>CrossSectionPositions</code> list.
    /// </summary>
    [SchemaAttr]
    [InverseProperty(ItemType = typeof(IfcProfileDef))]
    public IfcCollection<IfcProfileDef> CrossSections
    {
        get { return crossSections; }
        set { crossSections = value; }
    }

    /// <summary>
    /// The list of coordinate systems. The origin of each system shall coincide with the corresponding point on the composite curve.
    /// </summary>
    [SchemaAttr]
    [InverseProperty(ItemType = typeof(IfcAxis2Placement3D))]
    public IfcCollection<IfcAxis2Placement3D> CrossSectionPositions
    {
        get { return crossSectionPositions; }
        set { crossSectionPositions = value; }
    }
}
