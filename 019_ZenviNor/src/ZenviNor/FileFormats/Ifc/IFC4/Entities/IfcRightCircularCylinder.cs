namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcRightCircularCylinder Clas
/// </summary>
/// <remarks>
/// <para>A <strong>IfcRightCircularCylinder</strong> is defined by the shape aspects of an right, i.e. a perpendicular cylinder with a circular base.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRightCircularCylinder : IfcCsgPrimitive3D, IRightCircularCylinder, ICsgPrimitive, IGeometricItem
{
    private IfcPositiveLengthMeasure height;
    private IfcPositiveLengthMeasure radius;

    double IRightCircularCylinder.GetRadius() => this.Radius.Value.Value;

    double IRightCircularCylinder.GetHeight() => this.Height.Value.Value;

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
    /// Corresponding radius of cylinder.
    /// </summary>
    [SchemaAttr]
    public IfcPositiveLengthMeasure Radius
    {
        get { return radius; }
        set { radius = value; }
    }
}
