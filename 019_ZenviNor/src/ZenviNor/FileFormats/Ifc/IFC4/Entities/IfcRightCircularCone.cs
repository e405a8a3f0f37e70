namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcRightCircularCone Clas
/// </summary>
/// <remarks>
/// <para>A <strong>IfcRightCircularCone</strong> is defined by the shape aspects of a right, i.e. a perpendicular cone with a circular base.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRightCircularCone : IfcCsgPrimitive3D, IRightCircularCone, ICsgPrimitive, IGeometricItem
{
    private IfcPositiveLengthMeasure height;
    private IfcPositiveLengthMeasure bottomRadius;

    double IRightCircularCone.GetBottomRadius() => this.BottomRadius.Value.Value;

    double IRightCircularCone.GetHeight() => this.Height.Value.Value;

    /// <summary>
    /// Corresponding HEIGHT dimension attribute.
    /// </summary>
    [SchemaAttr]
    public IfcPositiveLengthMeasure Height
    {
        get { return height; }
        set { height = value; }
    }

    /// <summary>
    /// Corresponding radius of bottom circle of the cone.
    /// </summary>
    [SchemaAttr]
    public IfcPositiveLengthMeasure BottomRadius
    {
        get { return bottomRadius; }
        set { bottomRadius = value; }
    }
}
