using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOffsetCurve3D4 : IfcCurve4, IIfcRepresentation, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
{
    private IfcCurve4 basisCurve;

    private IfcLengthMeasure4 distance;

    private IfcLogical4 selfIntersect;

    private IfcDirection4 refDirection;

    [EntityAttribute]
    public IfcCurve4 BasisCurve
    {
        get
        {
            return basisCurve;
        }
        set
        {
            basisCurve = value;
        }
    }

    [EntityAttribute]
    public IfcLengthMeasure4 Distance
    {
        get
        {
            return distance;
        }
        set
        {
            distance = value;
        }
    }

    [EntityAttribute]
    public IfcLogical4 SelfIntersect
    {
        get
        {
            return selfIntersect;
        }
        set
        {
            selfIntersect = value;
        }
    }

    [EntityAttribute]
    public IfcDirection4 RefDirection
    {
        get
        {
            return refDirection;
        }
        set
        {
            refDirection = value;
        }
    }

    ICurve IIfcRepresentation.GetNext()
    {
        return BasisCurve;
    }

    double IIfcRepresentation.GetLength()
    {
        return Distance.Value;
    }

    IIfcDoubleList IIfcRepresentation.GetBounds()
    {
        return RefDirection;
    }
}
