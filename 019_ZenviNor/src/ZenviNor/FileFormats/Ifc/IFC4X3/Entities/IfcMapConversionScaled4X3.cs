/*
 * Extends the map conversion with three separate per-axis factors, each in its own field behind an
 * EntityAttribute-tagged property. The offsets, x-axis components and single Scale are inherited
 * from IfcMapConversion4X3.
 */
using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMapConversionScaled4X3 : IfcMapConversion4X3
{
    /// <summary>
    /// FactorX, FactorY and FactorZ are stored independently of each other and of the inherited
    /// Scale. Nothing in this class multiplies them together or checks that they are non-zero, so
    /// combining them is left to whatever reads the conversion.
    /// </summary>
    private IfcReal4X3 factorX;

    private IfcReal4X3 factorY;

    private IfcReal4X3 factorZ;

    [EntityAttribute]
    public IfcReal4X3 FactorX {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return factorX;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.factorX = value;
        }
    }

    /// <summary>
    /// Attribute FactorY
    /// </summary>
    [EntityAttribute]
    public IfcReal4X3 FactorY {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return factorY;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.factorY = value;
        }
    }

    /// <summary>
    /// FactorZ applies to the height axis, alongside the inherited OrthogonalHeight offset.
    /// </summary>
    [EntityAttribute]
    public IfcReal4X3 FactorZ {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return factorZ;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.factorZ = value;
        }
    }
}
