/*
 * Positions an object with two placements held side by side, a linear-axis placement and a 3D
 * Cartesian axis placement, each behind its own EntityAttribute-tagged property.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcLinearPlacement4X3 : IfcObjectPlacement4X3
{
    /// <summary>
    /// Set independently of cartesianPosition: nothing in this class derives one from the other or
    /// keeps the two consistent, so a caller that changes one must update the other itself if both
    /// are to agree.
    /// </summary>
    private IfcAxis2PlacementLinear4X3 relativePlacement;

    private IfcAxis2Placement3D4X3 cartesianPosition;

    [EntityAttribute]
    public IfcAxis2PlacementLinear4X3 RelativePlacement {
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

    [EntityAttribute]
    public IfcAxis2Placement3D4X3 CartesianPosition {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return cartesianPosition;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.cartesianPosition = value;
        }
    }
}
