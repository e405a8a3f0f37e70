internal sealed partial class ForwardingSlot : EntryGroups
{
    /// <summary>
    /// Passes source's khd(), khj() and kho() to the base, or nulls when source is null.
    /// </summary>
    public ForwardingSlot(TiffDirectory directory, EntryGroups source) : base(source?.khd(), source?.khj(), source?.kho())
    {
        this.d = directory;
    }

    /// <summary>
    /// Reads prefer the orientation stored in directory d and fall back to the base value. Writes
    /// update both.
    /// </summary>
    public override OrientationValue Current
    {
        get
        {
            OrientationValue orientation;
            if (!TiffDirectory.TryGetOrientation(this.d, out orientation))
            {
                return base.Current;
            }

            return orientation;
        }
        set
        {
            base.Current = value;
            TiffDirectory.SetOrientationValue(this.d, value);
        }
    }
}
