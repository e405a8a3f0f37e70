/// <summary>
/// An immutable value made of two Vector3 end points and a Material, tagged in the base with
/// ValueKind2.EdgeSegment. Equality requires the base to match, both points to be equal and the
/// materials to compare equal with ==. GetHashCode combines bofu() with the same three values.
/// Start and end are not interchangeable, so a reversed segment is unequal.
/// </summary>
internal sealed class EdgeSegment : EquatableBase, System.IEquatable<EdgeSegment>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Numerics.Vector3 start;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Numerics.Vector3 end;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Material material;

    /// <summary>
    /// Creates an instance of this class.
    /// </summary>
    public EdgeSegment(System.Numerics.Vector3 start, System.Numerics.Vector3 end, Material material)
        : this(start, end, material, default(ValueFlags)) { }

    public EdgeSegment(System.Numerics.Vector3 start, System.Numerics.Vector3 end, Material material, ValueFlags flags)
        : base(ValueKind2.EdgeSegment, flags)
    {
        this.start = start;
        this.end = end;
        this.material = material;
    }

    public System.Numerics.Vector3 GetStartPoint() => start;
    public System.Numerics.Vector3 GetEndPoint() => end;
    public Material GetMaterial() => material;

    public override bool Equals(EquatableBase other) => other is EdgeSegment segment && Equals(segment);
    public bool Equals(EdgeSegment other)
    {
        if (other == null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

        // Vector3.Equals compares components exactly, so points that differ only by rounding make
        // the segments unequal.
        return base.Equals(other)
            && GetStartPoint().Equals(other.GetStartPoint())
            && GetEndPoint().Equals(other.GetEndPoint())
            && GetMaterial() == other.GetMaterial();
    }

    public override bool Equals(object obj) => obj is EdgeSegment segment && Equals(segment);
    public override int GetHashCode()
        => HashHelper.ztk(bofu(), GetStartPoint(), GetEndPoint(), GetMaterial());
}
