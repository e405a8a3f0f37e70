/*
 * A local placement that answers IIfcReference queries. GetReference hands back PlacementRelTo,
 * the placement it is relative to, and GetSelectValue hands back its own RelativePlacement. A
 * caller can therefore step from one placement holder to its parent while reading each step's axis
 * placement.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcLocalPlacement4X3 : IfcObjectPlacement4X3, IIfcReference, IPlacementHolder, IIfcEntity, IDrawingEntity
{
    private IfcAxis2Placement4X3 relativePlacement;

    /// <summary>
    /// Explicit implementation, reachable only through IIfcReference; it returns PlacementRelTo
    /// with no null check.
    /// </summary>
    IPlacementHolder IIfcReference.GetReference()
    {
        return PlacementRelTo;
    }

    IIfcSelect IIfcReference.GetSelectValue()
    {
        return RelativePlacement;
    }

    [EntityAttribute]
    public IfcAxis2Placement4X3 RelativePlacement {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return relativePlacement;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.relativePlacement = value;
        }
    }
}
