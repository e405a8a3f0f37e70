/// <summary>
/// Holds two object values plus an ElementKind mode and a fixed flag, with getters and setters for
/// both values and the mode; the flag can be set only through a constructor. The constructors cover
/// no values, one value, one value marked Ignore, two values, and a copy of another holder.
/// </summary>
internal sealed class DualValueHolder : ErrorSource
{
    private object primary;
    private object secondary;
    private ElementKind mode;
    private readonly bool flagged;
    internal DualValueHolder(bool flagged)
    {
        this.flagged = flagged;
    }
    internal DualValueHolder(object primary, bool flagged)
    {
        this.primary = primary;
        this.flagged = flagged;
    }
    internal DualValueHolder(object primary, bool ignore, bool flagged)
    {
        this.primary = primary;
        // When ignore is false, mode keeps the enum's default value.
        if (ignore)
        {
            this.mode = ElementKind.Ignore;
        }

        this.flagged = flagged;
    }
    internal DualValueHolder(object primary, object secondary, bool flagged)
    {
        this.primary = primary;
        this.secondary = secondary;
        this.flagged = flagged;
    }
    /// <summary>
    /// Copies references only, so both holders then point at the same primary and secondary
    /// objects.
    /// </summary>
    internal DualValueHolder(DualValueHolder other)
    {
        this.primary = other.primary;
        this.secondary = other.secondary;
        this.mode = other.mode;
        this.flagged = other.flagged;
    }
    internal static DualValueHolder CreateSame(object value, bool flagged)
    {
        return new DualValueHolder(value, value, flagged);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object Primary()
    {
        return this.primary;
    }
    internal void SetPrimary(object value)
    {
        this.primary = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object Secondary()
    {
        return this.secondary;
    }
    internal void SetSecondary(object value)
    {
        this.secondary = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ElementKind Mode()
    {
        return this.mode;
    }
    internal void SetMode(ElementKind value)
    {
        this.mode = value;
    }

    /// <summary>
    /// Uses Object.Equals, so two nulls compare equal, a null and a non-null do not, and otherwise
    /// the primary's Equals decides; boxed 5 and boxed 5 give true.
    /// </summary>
    internal bool HasSameValues()
    {
        return System.Object.Equals(this.primary, this.secondary);
    }

    internal bool IsFlagged()
    {
        return this.flagged;
    }
}
