/*
 * Holds a color transform made of a 3×3 matrix, stored in the upper-left of a Matrix4x4, plus
 * arrays of input samples, a channel table and arrays of output samples. The four shorter
 * constructors chain into the five-argument one, which fills in the identity matrix and flag value
 * 0 where they are not given. That constructor checks the matrix shape and checks that the input
 * and output array counts match the table's count and width, so every built instance meets both
 * rules. Equality and hashing cover the base key and all four parts.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Numerics;

internal sealed class ColorSourceProfile : KeyBase, IEquatable<ColorSourceProfile>
{
    /// <summary>
    /// Used by every constructor that takes no transformation; it is only read here and converted
    /// into a fresh Matrix4x4 by ToMatrix.
    /// </summary>
    [DebuggerBrowsable ( DebuggerBrowsableState.Never )]
    private static readonly float[,] identityTransform = new float[,] { { 1f, 0, 0 }, { 0, 1f, 0 }, { 0, 0, 1f } };

    #region Parameter Fields

    [DebuggerBrowsable ( DebuggerBrowsableState.Never )]
    private readonly Matrix4x4 matrix;
    [DebuggerBrowsable ( DebuggerBrowsableState.Never )]
    private readonly NormalizedSamples[] inputs;
    [DebuggerBrowsable ( DebuggerBrowsableState.Never )]
    private readonly SampleTable2 channel;
    [DebuggerBrowsable ( DebuggerBrowsableState.Never )]
    private readonly NormalizedSamples[] outputs;

    #endregion

    public ColorSourceProfile ( NormalizedSamples[] coordinates, SampleTable2 types, NormalizedSamples[] translationCoefficients ) : this ( identityTransform, coordinates, types, translationCoefficients, (ChunkTag)0 )
    {
    }

    public ColorSourceProfile ( NormalizedSamples[] coordinates, SampleTable2 types, NormalizedSamples[] translationCoefficients, ChunkTag flags ) : this ( identityTransform, coordinates, types, translationCoefficients,
        flags )
    {
    }

    public ColorSourceProfile ( float[,] transformation, NormalizedSamples[] coordinates, SampleTable2 types, NormalizedSamples[] translationCoefficients ) : this ( transformation, coordinates,
        types, translationCoefficients, (ChunkTag)0 )
    {
    }

    public ColorSourceProfile ( float[,] transformation, NormalizedSamples[] coordinates, SampleTable2 types, NormalizedSamples[] translationCoefficients, ChunkTag flags )
        : base ( (KeyKind)0x6D667432u, flags )
    {
        // The null check has to come before the shape check, because GetLength on a null array
        // would throw a NullReferenceException instead of the argument error.
        ArgumentChecks2.eprv ( transformation, StringTable2.Lookup(-2076720600) );
        // Enforce correct size of transformation parameter
        ArgumentChecks2.eprv ( transformation.GetLength ( 0 ) == 3 && transformation.GetLength ( 1 ) == 3, StringTable2.Lookup(-2076720600),
            StringTable2.Lookup(-2077861215) );
        // Converted only after the shape check, so the [2, 2] index used in ToMatrix is in range.
        matrix = ToMatrix ( transformation );

        inputs = coordinates ?? throw new ArgumentNullException ( StringTable2.Lookup(-2077861135) );
        channel = types ?? throw new ArgumentNullException ( StringTable2.Lookup(-2077861138) );
        outputs = translationCoefficients ?? throw new ArgumentNullException ( StringTable2.Lookup(-2077860581) );

        // These checks run after the null checks on all three arrays, so types is known to be
        // non-null here. Example: three input arrays need types.GetCount() to be 3, and four
        // output arrays need types.GetWidth() to be 4.
        ArgumentChecks2.eprv ( InputCount () == types.GetCount (), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860601) );
        ArgumentChecks2.eprv ( OutputCount () == types.GetWidth (), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860536) );
    }

    public int InputCount () => this.Inputs ().Length;

    public int OutputCount () => this.Outputs ().Length;

    public Matrix4x4 Matrix () => this.matrix;

    public NormalizedSamples[] Inputs () => this.inputs;

    public SampleTable2 Channel () => this.channel;

    public NormalizedSamples[] Outputs () => this.outputs;

    /// <inheritdoc />
    public override bool Equals ( KeyBase other ) => Equals ( other as ColorSourceProfile );

    /// <inheritdoc />
    public bool Equals ( ColorSourceProfile other )
    {
        if (ReferenceEquals ( other, null ))
        {
            return false;
        }

        if (ReferenceEquals ( this, other ))
        {
            return true;
        }

        // SequenceEqual compares the arrays element by element, so two profiles built from
        // different array instances are equal when they hold equal elements in the same order.
        return base.Equals ( other ) && this.Matrix ().Equals ( other.Matrix () ) && this.Inputs ().SequenceEqual ( other.Inputs () )
                                        && this.Channel ().Equals ( other.Channel () ) && this.Outputs ().SequenceEqual ( other.Outputs () );
    }

    /// <inheritdoc />
    public override bool Equals ( object other ) => Equals ( other as ColorSourceProfile );

    /// <inheritdoc />
    public override int GetHashCode () => HashCombiner3.dwlz ( GetKey (), Matrix (), Inputs (), Channel (), Outputs () );

    /// <summary>
    /// Copies the 3×3 values row by row into M11..M33 and leaves the fourth row and column at 0,
    /// except M44 = 1; the identity input therefore yields Matrix4x4.Identity.
    /// </summary>
    private Matrix4x4 ToMatrix ( float[,] transformMatrix ) => new Matrix4x4 ( transformMatrix[0, 0], transformMatrix[0, 1], transformMatrix[0, 2], 0,
        transformMatrix[1, 0], transformMatrix[1, 1], transformMatrix[1, 2], 0, transformMatrix[2, 0], transformMatrix[2, 1], transformMatrix[2, 2],
        0, 0, 0, 0, 1 );
}
