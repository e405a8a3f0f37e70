/*
 * Holds an immutable key made of a 3x3 float matrix (stored as a Matrix4x4), a source point array,
 * a SampleTable and a target point array. Its sizes are checked against the table on construction.
 * The shorter constructors substitute the identity matrix or a default ResourceKind and all route
 * to the full one, which passes KeyKind.Lut8 to the base. Equality covers the base key plus all
 * four parts.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Numerics;

internal sealed partial class ProjectiveTransform : KeyBase, IEquatable<ProjectiveTransform>
{
    /// <summary>
    /// Shared default for constructors without a matrix. It is only read, by ToMatrix4x4.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly float[,]
        identity = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Matrix4x4 matrix;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly mba[] sourcePoints;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly SampleTable mapping;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly mba[] targetPoints;

    public ProjectiveTransform(mba[] source, SampleTable table, mba[] target) : this(identity, source, table, target, default(ResourceKind))
    {
    }

    public ProjectiveTransform(mba[] source, SampleTable table, mba[] target, ResourceKind kind) : this(identity, source, table, target, kind)
    {
    }

    public ProjectiveTransform(float[,] values, mba[] source, SampleTable table, mba[] target) : this(values, source, table, target, default(ResourceKind))
    {
    }

    /// <summary>
    /// Checks run in this order. The matrix must be non-null and exactly 3x3, and source, table and
    /// target must each be non-null. Source length must equal table.GetDataLength() and target
    /// length must equal table.GetSampleCount(). Both point arrays then go through a predicate
    /// check with Any.
    /// </summary>
    public ProjectiveTransform(float[,] values, mba[] source, SampleTable table, mba[] target, ResourceKind kind) : base(KeyKind.Lut8, kind)
    {
        Guard.dhlr(values, StringTable.cgza(1247208916));
        Guard.dhlr(values.GetLength(0) == 3 && values.GetLength(1) == 3, StringTable.cgza(1247208916), StringTable.cgza(1246197726));
        matrix = ToMatrix4x4(values);
        sourcePoints = source ?? throw new ArgumentNullException(StringTable.cgza(1246197517));
        mapping = table ?? throw new ArgumentNullException(StringTable.cgza(1246197498));
        targetPoints = target ?? throw new ArgumentNullException(StringTable.cgza(1246197495));
        Guard.dhlr(SourceCount() == table.GetDataLength(),
            StringTable.cgza(1246197645), StringTable.cgza(1246197628));
        Guard.dhlr(TargetCount() == table.GetSampleCount(),
            StringTable.cgza(1246197645), StringTable.cgza(1246197573));
        // The predicates are bound from the shared PredicateCache instance on first use and stored
        // in static fields, so later constructions reuse the same delegates.
        Guard.dhls(source.Any<mba>(PredicateCache.SourceCheck ?? (PredicateCache.SourceCheck = PredicateCache.Instance.bmjv)), StringTable.cgza(1246197484),
            StringTable.cgza(1246197458));
        Guard.dhls(target.Any<mba>(PredicateCache.TargetCheck ?? (PredicateCache.TargetCheck = PredicateCache.Instance.bmjw)),
            StringTable.cgza(1246197413), StringTable.cgza(1246197386));
    }

    public int SourceCount()
    {
        return SourcePoints().Length;
    }

    public int TargetCount()
    {
        return TargetPoints().Length;
    }

    public Matrix4x4 Matrix()
    {
        return matrix;
    }

    public mba[] SourcePoints()
    {
        return sourcePoints;
    }

    public SampleTable Mapping()
    {
        return mapping;
    }

    public mba[] TargetPoints()
    {
        return targetPoints;
    }

    public override bool Equals(KeyBase other)
    {
        return other is ProjectiveTransform transform && Equals(transform);
    }

    public bool Equals(ProjectiveTransform other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        // Point arrays compare by contents through SequenceEqual, so transforms built from
        // separate arrays holding equal points are equal.
        return base.Equals(other) && Matrix().Equals(other.Matrix()) && SourcePoints().SequenceEqual(other.SourcePoints()) && Mapping().Equals(other.Mapping()) && TargetPoints().SequenceEqual(other.TargetPoints());
    }

    public override bool Equals(object obj)
    {
        return obj is ProjectiveTransform transform && Equals(transform);
    }

    public override int GetHashCode()
    {
        return HashHelper2.ztl(bofu(), Matrix(), SourcePoints(), Mapping(), TargetPoints());
    }
    /// <summary>
    /// Row r of the input fills the first three entries of row r. The fourth column and fourth row
    /// are zero except M44 = 1, so the identity input becomes Matrix4x4.Identity.
    /// </summary>
    private Matrix4x4 ToMatrix4x4(float[,] values)
    {
        return (new Matrix4x4(values[0, 0], values[0, 1], values[0, 2], 0, values[1, 0], values[1, 1], values[1, 2], 0, values[2, 0], values[2, 1], values[2, 2], 0, 0, 0, 0, 1));
    }

    [Serializable]
    private sealed partial class PredicateCache
    {
        public static readonly ProjectiveTransform.PredicateCache Instance = new PredicateCache();
        public static Func<mba, bool> SourceCheck;
        public static Func<mba, bool> TargetCheck;

        public PredicateCache()
        {
        }
    }
}
