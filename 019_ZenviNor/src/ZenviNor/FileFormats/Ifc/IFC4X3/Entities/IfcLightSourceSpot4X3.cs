/*
 * Carries the four values a spot light adds to the positional light source it inherits from: the
 * direction it faces, an exponent for how the light concentrates, and two angles. Each value sits
 * in its own private field behind an EntityAttribute-tagged property. Each getter returns its
 * field and each setter overwrites it, with no checks on range, sign or null, so whatever is
 * stored is read back unchanged.
 */
using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcLightSourceSpot4X3 : IfcLightSourcePositional4X3
{
    /// <summary>
    /// Direction the spot faces, read and replaced only through Orientation; nothing here
    /// normalises or validates it.
    /// </summary>
    private IfcDirection4X3 orientation;

    /// <summary>
    /// Backing value for ConcentrationExponent, kept exactly as last assigned.
    /// </summary>
    private IfcReal4X3 concentrationExponent;

    /// <summary>
    /// SpreadAngle and BeamWidthAngle share one angle type but live in separate fields, so setting
    /// one never adjusts the other and no ordering between the two angles is enforced.
    /// </summary>
    private IfcPositivePlaneAngleMeasure4X3 spreadAngle;

    private IfcPositivePlaneAngleMeasure4X3 beamWidthAngle;

    [EntityAttribute]
    public IfcDirection4X3 Orientation {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return orientation;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.orientation = value;
        }
    }

    /// <summary>
    /// Attribute ConcentrationExponent
    /// </summary>
    [EntityAttribute]
    public IfcReal4X3 ConcentrationExponent {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return concentrationExponent;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.concentrationExponent = value;
        }
    }

    [EntityAttribute]
    public IfcPositivePlaneAngleMeasure4X3 SpreadAngle {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return spreadAngle;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.spreadAngle = value;
        }
    }

    /// <summary>
    /// Attribute BeamWidthAngle
    /// </summary>
    [EntityAttribute]
    public IfcPositivePlaneAngleMeasure4X3 BeamWidthAngle {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return beamWidthAngle;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.beamWidthAngle = value;
        }
    }
}
