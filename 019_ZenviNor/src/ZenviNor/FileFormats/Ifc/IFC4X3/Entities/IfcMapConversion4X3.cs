/*
 * Stores the parameters of a map conversion from a local engineering coordinate system to map
 * coordinates. These are an origin offset given as eastings, northings and orthogonal height, a
 * rotation of the x axis given as two real components, and a scale. Each parameter is its own
 * private field behind an EntityAttribute-tagged property. Nothing here computes or validates the
 * transformation, so the numbers are read back exactly as they were set.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMapConversion4X3 : IfcCoordinateOperation4X3
{
    /// <summary>
    /// Eastings, northings and orthogonal height are three independent length values that give
    /// where the local origin lies in map coordinates; none of them is defaulted here.
    /// </summary>
    private IfcLengthMeasure4X3 eastings;

    private IfcLengthMeasure4X3 northings;

    private IfcLengthMeasure4X3 orthogonalHeight;

    /// <summary>
    /// XAxisAbscissa and XAxisOrdinate together give the direction of the local x axis in the map
    /// plane. For example, 1 and 0 leave the axis unrotated, while 0 and 1 turn it by 90 degrees;
    /// only their ratio fixes the angle.
    /// </summary>
    private IfcReal4X3 xAxisAbscissa;

    private IfcReal4X3 xAxisOrdinate;

    /// <summary>
    /// Scale is stored as given and the getter returns the field unchanged, so an unset value is
    /// not replaced by 1 here.
    /// </summary>
    private IfcReal4X3 scale;

    [EntityAttribute]
    public IfcLengthMeasure4X3 Eastings {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return eastings;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.eastings = value;
        }
    }

    [EntityAttribute]
    public IfcLengthMeasure4X3 Northings {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return northings;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.northings = value;
        }
    }

    [EntityAttribute]
    public IfcLengthMeasure4X3 OrthogonalHeight {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return orthogonalHeight;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.orthogonalHeight = value;
        }
    }

    [EntityAttribute]
    public IfcReal4X3 XAxisAbscissa {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return xAxisAbscissa;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.xAxisAbscissa = value;
        }
    }

    [EntityAttribute]
    public IfcReal4X3 XAxisOrdinate {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return xAxisOrdinate;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.xAxisOrdinate = value;
        }
    }

    [EntityAttribute]
    public IfcReal4X3 Scale {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return scale;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.scale = value;
        }
    }
}
