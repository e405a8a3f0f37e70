/*
 * Describes a straight line as a point plus a vector, each stored in a private field behind an
 * EntityAttribute-tagged property. Besides its curve base, the class declares itself a curve, a
 * geometric item and a drawing entity through the listed interfaces.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcLine4X3 : IfcCurve4X3, IGeometricEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    private IfcCartesianPoint4X3 point;

    private IfcVector4X3 direction;

    /// <summary>
    /// The property is named Pnt over the point field, and Dir likewise sits over direction; both
    /// setters assign the passed value with no checks.
    /// </summary>
    [EntityAttribute]
    public IfcCartesianPoint4X3 Pnt {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return point;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.point = value;
        }
    }

    [EntityAttribute]
    public IfcVector4X3 Dir {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return direction;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.direction = value;
        }
    }
}
