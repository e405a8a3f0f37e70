namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// Definition from ISO/CD 10303-42:1992: <br/><br/>
/// 
/// A cylindrical surface (see Figure 4.8) is a quadric surface of revolution defined as a set of parallel circles of constant radius with their centres lying on a single line (axis) which is perpendicular to their planes. Cylindrical surfaces shall be defined by a right angular axes2_placement coordinate system and by a radius. The axes2_placement is used to locate and orient the surface in the data space. The x axis defines a reference direction on the surface, the z axis is the normal to the axis of the cylinder. The radius shall be finite and positive.<br/>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCylindricalSurface : IfcElementarySurface
{
    /// <summary>
    /// <p>Distance from cylinder (defined by its normal vector as Axis1 and a point it passes through) from the centre of cylinder.</p>
    /// </summary>
    [zkb]
    public IfcPositiveLengthMeasure Radius
    {
        get;
        set;
    }
}
