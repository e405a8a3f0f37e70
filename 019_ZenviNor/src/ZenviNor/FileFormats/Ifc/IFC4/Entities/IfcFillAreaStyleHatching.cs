using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcFillAreaStyleHatching : IfcGeometricRepresentationItem
{
    [IfcAttribute]
    public IfcCurveStyle HatchLineAppearance
    {
        get;
        set;
    }

    [IfcAttribute]
    public IfcHatchLineDistanceSelect StartOfNextHatchLine
    {
        get;
        set;
    }

    [IfcAttribute]
    public IfcCartesianPoint PointOfReferenceHatchLine
    {
        get;
        set;
    }

    [IfcAttribute]
    public IfcCartesianPoint PatternStart
    {
        get;
        set;
    }

    [IfcAttribute]
    public IfcPlaneAngleMeasure HatchLineAngle
    {
        get;
        set;
    }
}
