namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// <p>IfcCsgPrimitives only supports the use of simple primitive solids that are cut by boolean operations.</p>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcCsgPrimitive3D : IfcGeometricRepresentationItem, ufj, bzb, uui, IIfcEntity, IDrawingEntity
{
    /// <summary>
    /// Instance of IfcAxis2Placement3D which defines the local 3D placement of the CSG primitive.
    /// </summary>
    [zkb]
    public IfcAxis2Placement3D Position
    {
        get;
        set;
    }

    qxh ufj.GetPosition()
    {
        return Position;
    }

}
