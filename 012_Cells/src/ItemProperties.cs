/// <summary>
/// Wraps a CellData source as a property record whose Content is a FormatFlags2. It exposes every
/// field through a pair of methods: one getter and one setter. Each setter writes the field and
/// then calls MarkChanged with the matching PropertyId. Every boolean flag reports the shared
/// PropertyId.Flags, while the other fields report their own id. UpdateContent fills the signature,
/// result code and size from the source. The Label setter records the FontName property as present
/// only when the value is non-empty.
/// </summary>
internal sealed class ItemProperties : ShapeElement3
{
    internal ItemProperties(CellData source) : base(source)
    {
        Content = new FormatFlags2();
    }

    private FormatFlags2 FormatFlags()
    {
        // Content is set to a FormatFlags2 in the constructor; if it is ever replaced with another
        // type, this cast throws InvalidCastException.
        return (FormatFlags2)Content;
    }

    public override ValueKind7 Kind
    {
        get
        {
            return ValueKind7.NAME;
        }
    }

    internal override void UpdateContent()
    {
        // With no source, nothing is written, so ResultCode, the size and Status keep their
        // previous values.
        if (Source != null)
        {
            ResultCode = -2147483391;
            Content.Signature = 746604571;
            // The source's width and height in points are converted to the record's units before
            // being stored.
            Content.Width = UnitConverter3.PointsToUnits(Source.GetWidthPoints());
            Content.Height = UnitConverter3.PointsToUnits(Source.GetHeightPoints());
            Status = StatusCodes.Success;
        }
    }

    internal override int GetPropertyMask(PropertyId id)
    {
        return FormatFlags2.ToFlagMask(id);
    }

    public ObjectType2 ItemKind()
    {
        return (ObjectType2)Content.KindCode;
    }

    public void ItemKind(ObjectType2 value)
    {
        // The enum is narrowed to a byte, so only values from 0 to 255 read back unchanged.
        Content.KindCode = (byte)value;
        MarkChanged(PropertyId.Kind);
    }

    public int ItemLength()
    {
        return Content.Length;
    }

    public void ItemLength(int value)
    {
        Content.Length = value;
        MarkChanged(PropertyId.Length);
    }

    public Alignment3 ItemStyle()
    {
        return (Alignment3)Content.StyleCode;
    }

    public void ItemStyle(Alignment3 value)
    {
        Content.StyleCode = (byte)value;
        MarkChanged(PropertyId.Style);
    }

    public int ItemIndex()
    {
        // ItemIndex is stored in, and read from, the Rotation field of the format flags.
        return FormatFlags().Rotation;
    }

    public void ItemIndex(int value)
    {
        FormatFlags().Rotation = value;
        MarkChanged(PropertyId.Rotation);
    }

    public Category2 ItemAlignment()
    {
        return (Category2)FormatFlags().HorizontalAlign;
    }

    public void ItemAlignment(Category2 value)
    {
        FormatFlags().HorizontalAlign = (byte)value;
        MarkChanged(PropertyId.HorizontalAlign);
    }

    public char ItemSeparator()
    {
        // ItemSeparator is stored in the FillChar field.
        return FormatFlags().FillChar;
    }

    public void ItemSeparator(char value)
    {
        FormatFlags().FillChar = value;
        MarkChanged(PropertyId.FillChar);
    }

    public bool IsHidden()
    {
        return Content.GetFlag(FlagId.Hidden);
    }

    public void IsHidden(bool value)
    {
        Content.SetFlag(FlagId.Hidden, value);
        MarkChanged(PropertyId.Flags);
    }

    public bool IsEnabled()
    {
        return Content.GetFlag(FlagId.Enabled);
    }

    public void IsEnabled(bool value)
    {
        Content.SetFlag(FlagId.Enabled, value);
        MarkChanged(PropertyId.Flags);
    }

    public bool IsRequired()
    {
        return Content.GetFlag(FlagId.Required);
    }

    public void IsRequired(bool value)
    {
        Content.SetFlag(FlagId.Required, value);
        MarkChanged(PropertyId.Flags);
    }

    public bool IsSorted()
    {
        return Content.GetFlag(FlagId.Sorted);
    }

    public void IsSorted(bool value)
    {
        Content.SetFlag(FlagId.Sorted, value);
        MarkChanged(PropertyId.Flags);
    }

    public bool IsLocked5()
    {
        return Content.GetFlag(FlagId.Locked);
    }

    public void IsLocked(bool value)
    {
        Content.SetFlag(FlagId.Locked, value);
        MarkChanged(PropertyId.Flags);
    }

    public bool IsExpanded()
    {
        return Content.GetFlag(FlagId.Expanded);
    }

    public void IsExpanded(bool value)
    {
        Content.SetFlag(FlagId.Expanded, value);
        MarkChanged(PropertyId.Flags);
    }

    public bool IsCollapsed()
    {
        return Content.GetFlag(FlagId.Collapsed);
    }

    public void IsCollapsed(bool value)
    {
        Content.SetFlag(FlagId.Collapsed, value);
        MarkChanged(PropertyId.Flags);
    }

    public bool IsFrozen()
    {
        return Content.GetFlag(FlagId.Frozen);
    }

    public void IsFrozen(bool value)
    {
        Content.SetFlag(FlagId.Frozen, value);
        MarkChanged(PropertyId.Flags);
    }

    public bool IsSelected()
    {
        return Content.GetFlag(FlagId.Selected);
    }

    public void IsSelected(bool value)
    {
        Content.SetFlag(FlagId.Selected, value);
        MarkChanged(PropertyId.Flags);
    }

    public bool IsVisible7()
    {
        // Visibility is kept as an inverted Invisible flag, so a cleared flag reads as visible.
        return !Content.GetFlag(FlagId.Invisible);
    }

    public void IsVisible(bool value)
    {
        Content.SetFlag(FlagId.Invisible, !value);
        MarkChanged(PropertyId.Flags);
    }

    public bool IsWrapped()
    {
        return Content.GetFlag(FlagId.Wrapped);
    }

    public void IsWrapped(bool value)
    {
        Content.SetFlag(FlagId.Wrapped, value);
        MarkChanged(PropertyId.Flags);
    }

    public string Label()
    {
        return FormatFlags().FontName;
    }

    public void Label(string value)
    {
        // Notify is called with the new value before the font name is stored.
        Notify(value);
        Label2(value);
    }

    internal void Label2(string value)
    {
        FormatFlags().FontName = value;
        // A null or empty name clears the FontName presence, so it counts as not set instead of
        // being recorded as changed.
        this.SetPropertyPresent(PropertyId.FontName, !string.IsNullOrEmpty(value));
    }

    public BehaviorKind Behavior()
    {
        // Behavior shares storage with BorderTop, and Direction with BorderRight; both are
        // narrowed to a byte.
        return (BehaviorKind)FormatFlags().BorderTop;
    }

    public void Behavior(BehaviorKind value)
    {
        FormatFlags().BorderTop = (byte)value;
        MarkChanged(PropertyId.BorderTop);
    }

    public DirectionKind Direction()
    {
        return (DirectionKind)FormatFlags().BorderRight;
    }

    public void Direction(DirectionKind value)
    {
        FormatFlags().BorderRight = (byte)value;
        MarkChanged(PropertyId.BorderRight);
    }
}
