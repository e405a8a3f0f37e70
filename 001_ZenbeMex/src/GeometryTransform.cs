/*
 * Immutable key of kind Mft1 that holds a 3x3 matrix widened to Matrix4x4, outer and inner
 * NormalizedSamples arrays, and a SampleTable2 fill mode. The shorter constructors chain to the
 * full one, using the identity matrix and ChunkTag.None when those are not given. The full
 * constructor checks the matrix shape, checks both array lengths against the fill mode's count and
 * width, and rejects points that match cached predicates. Equality and the hash are both built
 * from the base key, the matrix, both point arrays and the fill mode.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Numerics;

internal sealed partial class GeometryTransform : KeyBase, IEquatable<GeometryTransform>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Matrix4x4 mMatrix;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NormalizedSamples[] mOuterPoints;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SampleTable2 mFillMode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NormalizedSamples[] mInnerPoints;

    public GeometryTransform(NormalizedSamples[] outerPoints, SampleTable2 fillMode, NormalizedSamples[] innerPoints)
        : this(IdentityMatrix, outerPoints, fillMode, innerPoints, ChunkTag.None)
    {
    }

    public GeometryTransform(NormalizedSamples[] outerPoints, SampleTable2 fillMode, NormalizedSamples[] innerPoints, ChunkTag tag)
        : this(IdentityMatrix, outerPoints, fillMode, innerPoints, tag)
    {
    }

    public GeometryTransform(float[,] matrix, NormalizedSamples[] outerPoints, SampleTable2 fillMode, NormalizedSamples[] innerPoints)
        : this(matrix, outerPoints, fillMode, innerPoints, ChunkTag.None)
    {
    }

    public GeometryTransform(float[,] matrix, NormalizedSamples[] outerPoints, SampleTable2 fillMode, NormalizedSamples[] innerPoints, ChunkTag tag)
        : base(KeyKind.Mft1, tag)
    {
        ArgumentChecks2.NotNull(matrix, StringTable2.Lookup(-2076720600));
        // A non-3x3 matrix fails here, before any field is assigned.
        ArgumentChecks2.Require(matrix.GetLength(0) == 3 && matrix.GetLength(1) == 3, StringTable2.Lookup(-2076720600), StringTable2.Lookup(-2077861215));
        // ToMatrix copies the 3x3 values, so later changes to the caller's array do not affect
        // this key.
        mMatrix = ToMatrix(matrix);
        mOuterPoints = outerPoints ?? throw new ArgumentNullException(StringTable2.Lookup(-2077860464));
        mFillMode = fillMode ?? throw new ArgumentNullException(StringTable2.Lookup(-2077860467));
        mInnerPoints = innerPoints ?? throw new ArgumentNullException(StringTable2.Lookup(-2077860422));
        // The outer array length must equal the fill mode count and the inner array length must
        // equal its width. For example, a fill mode with count 4 and width 2 accepts exactly 4
        // outer and 2 inner points.
        ArgumentChecks2.Require(GetOuterCount() == fillMode.GetCount(), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860601));
        ArgumentChecks2.Require(GetInnerCount() == fillMode.GetWidth(), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860536));
        // Each predicate delegate is created on first use and stored in a static field, so later
        // constructions reuse it. Any point for which it returns true makes the Forbid check fail.
        ArgumentChecks2.Forbid(outerPoints.Any(PredicateCache.OuterCheck ?? (PredicateCache.OuterCheck = PredicateCache.Instance.MatchesOuter)),
            StringTable2.Lookup(-2077860425), StringTable2.Lookup(-2077860443));
        ArgumentChecks2.Forbid(innerPoints.Any(PredicateCache.InnerCheck ?? (PredicateCache.InnerCheck = PredicateCache.Instance.MatchesInner)),
            StringTable2.Lookup(-2077860376), StringTable2.Lookup(-2077860835));
    }

    /// <summary>
    /// This static initializer runs before any instance constructor, so the chained constructors
    /// can pass IdentityMatrix safely.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly float[,] IdentityMatrix = new float[,] { { 1f, 0f, 0f }, { 0f, 1f, 0f }, { 0f, 0f, 1f } };

    public int GetOuterCount()
    {
        return GetOuterPoints().Length;
    }

    public int GetInnerCount()
    {
        return GetInnerPoints().Length;
    }

    public Matrix4x4 GetTransformMatrix()
    {
        return mMatrix;
    }

    public NormalizedSamples[] GetOuterPoints()
    {
        return mOuterPoints;
    }

    public SampleTable2 GetFillMode()
    {
        return mFillMode;
    }

    public NormalizedSamples[] GetInnerPoints()
    {
        return mInnerPoints;
    }

    public override bool Equals(KeyBase other)
    {
        GeometryTransform transform = other as GeometryTransform;
        return transform != null && Equals(transform);
    }

    public bool Equals(GeometryTransform other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        if (base.Equals((KeyBase)other))
        {
            // Matrix4x4.Equals compares all sixteen floats. SequenceEqual compares the point
            // arrays element by element in order, so the same points in a different order are not
            // equal.
            if (GetTransformMatrix().Equals(other.GetTransformMatrix())
                && GetOuterPoints().SequenceEqual(other.GetOuterPoints())
                && GetFillMode().Equals(other.GetFillMode()))
            {
                return GetInnerPoints().SequenceEqual(other.GetInnerPoints());
            }
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        GeometryTransform transform = obj as GeometryTransform;
        return transform != null && Equals(transform);
    }

    public override int GetHashCode()
    {
        // The hash mixes the kind with the same parts that Equals compares, which keeps equal keys
        // consistent for hashing.
        return HashCombiner3.Combine(GetKind(), GetTransformMatrix(), GetOuterPoints(), GetFillMode(), GetInnerPoints());
    }

    /// <summary>
    /// Places the 3x3 values in the upper-left block and sets the fourth row and column to
    /// identity. For example, a 3x3 identity becomes Matrix4x4.Identity.
    /// </summary>
    private Matrix4x4 ToMatrix(float[,] matrix)
    {
        return new Matrix4x4(
            matrix[0, 0], matrix[0, 1], matrix[0, 2], 0f,
            matrix[1, 0], matrix[1, 1], matrix[1, 2], 0f,
            matrix[2, 0], matrix[2, 1], matrix[2, 2], 0f,
            0f, 0f, 0f, 1f);
    }

    [Serializable]
    private sealed partial class PredicateCache
    {
        /// <summary>
        /// Both fields start as null and are filled lazily by the GeometryTransform constructor
        /// from the single Instance.
        /// </summary>
        public static Func<NormalizedSamples, bool> OuterCheck;
        public static Func<NormalizedSamples, bool> InnerCheck;
        public static readonly PredicateCache Instance = new PredicateCache();

        public PredicateCache()
        {
        }
    }
}
