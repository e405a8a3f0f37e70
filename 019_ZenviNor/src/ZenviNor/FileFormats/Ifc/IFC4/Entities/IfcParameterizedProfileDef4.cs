using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcParameterizedProfileDef4 : IfcProfileDef4, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
{
    private IfcAxis2Placement2D4 position;

    [EntityAttribute]
    public IfcAxis2Placement2D4 Position
    {
        get
        {
            return position;
        }
        set
        {
            position = value;
        }
    }

    double IIfcCoordinate.GetPositionX()
    {
        if (Position == null) return 0.0;
        return Position.Location.Coordinates[0].Value;
    }

    double IIfcCoordinate.GetPositionY()
    {
        if (Position == null) return 0.0;
        return Position.Location.Coordinates[1].Value;
    }
}
