/// <summary>
/// Keeps a fixed original offset and a current offset that starts equal to it and that only
/// AdvanceAligned moves; subclasses supply size, alignment, kind, flag and text, and GetEnd adds
/// the size to the current offset.
/// </summary>
internal abstract class AlignedSegment :
    System.IEquatable<AlignedSegment>
{
    protected AlignedSegment(uint dim) => SetCurrentValue(originalValue = dim);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly uint originalValue;

    public uint GetOriginalValue() => originalValue;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private uint currentValue;

    public uint CurrentValue() => currentValue;

    public uint GetEnd() => CurrentValue() +
        GetSize();

    private void SetCurrentValue(uint value) => currentValue = value;

    public abstract TagKind GetKind();

    /// <summary>
    /// Adds shift, then pads up to the next multiple of GetAlignment and returns the padding; with
    /// current 10, shift 3 and alignment 2, 13 becomes 14 and 1 is returned.
    /// </summary>
    public ushort AdvanceAligned(int shift)
    {
        uint shifted = OffsetMath.AddOffset(CurrentValue(), shift);
        ushort delta = (ushort)(shifted % GetAlignment());
        if (delta > 0)
        {
            delta = (ushort)(GetAlignment() - delta);
            shifted += delta;
        }
        SetCurrentValue(shifted);
        return delta;
    }

    public virtual byte GetAlignment() => 2;

    public abstract uint GetSize();

    public bool Equals(AlignedSegment other) => this == other;

    public abstract bool GetFlag();

    public abstract override string ToString();
}
