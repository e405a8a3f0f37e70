using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcExtrudedAreaSolid : IfcSweptAreaSolid, IIfcExtrudedAreaSolid
{
    IIfcDirection IIfcExtrudedAreaSolid.ExtrudedDirection
    {
        get
        {
            return ExtrudedDirection;
        }
    }

    double IIfcExtrudedAreaSolid.Depth
    {
        get
        {
            return Depth.Value.Value;
        }
    }

    [IfcAttribute]
    public IfcDirection ExtrudedDirection
    {
        get;
        set;
    }

    [IfcAttribute]
    public IfcPositiveLengthMeasure Depth
    {
        get;
        set;
    }
}
