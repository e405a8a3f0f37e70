/*
 * Abstract base for solid boundary-representation models whose single stored attribute is the
 * outer closed shell. It exposes that shell both as the Outer property and, through
 * IGeometryEntity2, as a ClosedShellItem.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public abstract class IfcManifoldSolidBrep4X3 : IfcSolidModel4X3, IGeometryEntity2, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    private IfcClosedShell4X3 outer;

    /// <summary>
    /// Explicit implementation returning Outer, so geometry code that reads through the interface
    /// sees the same shell the property holds.
    /// </summary>
    ClosedShellItem IGeometryEntity2.GetOuterShell()
    {
        return Outer;
    }

    [EntityAttribute]
    public IfcClosedShell4X3 Outer {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return outer;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.outer = value;
        }
    }
}
