/// <summary>
/// Holds one entity's settings as plain internal fields, each paired with a virtual getter and
/// setter that only read or write that field, so a subclass can intercept access field by field.
/// The constructor fixes only the owner. Nothing checks ranges, null or consistency between fields,
/// and no accessor touches any field but its own.
/// </summary>
internal class EntityRecord4
{
    /// <summary>
    /// Every field other than Owner keeps its type's default value until a setter or a direct
    /// assignment changes it.
    /// </summary>
    public EntityRecord4(GammaKind owner)
    {
        this.Owner = owner;
    }

    internal virtual GammaKind GetOwner()
    {
        return Owner;
    }

    /// <summary>
    /// Replaces the owner given to the constructor, and no check stops it from being set back to
    /// its default.
    /// </summary>
    internal virtual void SetOwner(GammaKind value)
    {
        Owner = value;
    }

    internal virtual bool GetIsActive()
    {
        return IsActive;
    }

    internal virtual void SetIsActive(bool value)
    {
        IsActive = value;
    }

    /// <summary>
    /// Returns the stored array itself rather than a copy, so writing into it changes this record.
    /// GetWeights and GetOffsets behave the same way.
    /// </summary>
    internal virtual short[] GetIndices()
    {
        return Indices;
    }

    /// <summary>
    /// Keeps the caller's array reference, so the caller and this record share the array
    /// afterwards. Null is stored as given.
    /// </summary>
    internal virtual void SetIndices(short[] value)
    {
        Indices = value;
    }

    internal virtual short[] GetWeights()
    {
        return Weights;
    }

    internal virtual void SetWeights(short[] value)
    {
        Weights = value;
    }

    internal virtual short[] GetOffsets()
    {
        return Offsets;
    }

    internal virtual void SetOffsets(short[] value)
    {
        Offsets = value;
    }

    internal virtual GradientMode GetBrush()
    {
        return Brush;
    }

    internal virtual void SetBrush(GradientMode value)
    {
        Brush = value;
    }

    internal virtual EdgeKind GetStyle()
    {
        return Style;
    }

    internal virtual void SetStyle(EdgeKind value)
    {
        Style = value;
    }

    internal virtual LayoutInfo2 GetLayout()
    {
        return Layout;
    }

    internal virtual void SetLayout(LayoutInfo2 value)
    {
        Layout = value;
    }

    /// <summary>
    /// Left, Top, Right and Bottom are independent shorts. No setter compares them, so Left may
    /// exceed Right, and negative values are accepted.
    /// </summary>
    internal virtual short GetLeft()
    {
        return Left;
    }

    internal virtual void SetLeft(short value)
    {
        Left = value;
    }

    internal virtual short GetTop()
    {
        return Top;
    }

    internal virtual void SetTop(short value)
    {
        Top = value;
    }

    internal virtual short GetRight()
    {
        return Right;
    }

    internal virtual void SetRight(short value)
    {
        Right = value;
    }

    internal virtual Variant GetPalette()
    {
        return Palette;
    }

    internal virtual void SetPalette(Variant value)
    {
        Palette = value;
    }

    internal virtual bool GetIsVisible()
    {
        return IsVisible;
    }

    internal virtual void SetIsVisible(bool value)
    {
        IsVisible = value;
    }

    internal virtual RecordVariant GetTheme()
    {
        return Theme;
    }

    internal virtual void SetTheme(RecordVariant value)
    {
        Theme = value;
    }

    internal virtual short GetBottom()
    {
        return Bottom;
    }

    internal virtual void SetBottom(short value)
    {
        Bottom = value;
    }

    internal virtual short GetMargin()
    {
        return Margin;
    }

    internal virtual void SetMargin(short value)
    {
        Margin = value;
    }

    internal virtual StepKind GetBorder()
    {
        return Border;
    }

    internal virtual void SetBorder(StepKind value)
    {
        Border = value;
    }

    internal virtual ColorCode GetCursor()
    {
        return Cursor;
    }

    internal virtual void SetCursor(ColorCode value)
    {
        Cursor = value;
    }

    internal virtual ImageCompression2 GetFont()
    {
        return Font;
    }

    internal virtual void SetFont(ImageCompression2 value)
    {
        Font = value;
    }

    /// <summary>
    /// Label, like Title and Caption, is stored exactly as given, with null or empty strings
    /// accepted.
    /// </summary>
    internal virtual string GetLabel()
    {
        return Label;
    }

    internal virtual void SetLabel(string value)
    {
        Label = value;
    }

    internal virtual IconData GetIcon()
    {
        return Icon;
    }

    internal virtual void SetIcon(IconData value)
    {
        Icon = value;
    }

    internal virtual BlendMode3 GetBadge()
    {
        return Badge;
    }

    internal virtual void SetBadge(BlendMode3 value)
    {
        Badge = value;
    }

    internal virtual SelectionMode GetShadow()
    {
        return Shadow;
    }

    internal virtual void SetShadow(SelectionMode value)
    {
        Shadow = value;
    }

    internal virtual short GetSpacing()
    {
        return Spacing;
    }

    internal virtual void SetSpacing(short value)
    {
        Spacing = value;
    }

    internal virtual short GetGap()
    {
        return Gap;
    }

    internal virtual void SetGap(short value)
    {
        Gap = value;
    }

    internal virtual short GetDepth()
    {
        return Depth;
    }

    internal virtual void SetDepth(short value)
    {
        Depth = value;
    }

    internal virtual short GetRank()
    {
        return Rank;
    }

    internal virtual void SetRank(short value)
    {
        Rank = value;
    }

    internal virtual short GetSlot()
    {
        return Slot;
    }

    internal virtual void SetSlot(short value)
    {
        Slot = value;
    }

    internal virtual short GetStep()
    {
        return Step;
    }

    internal virtual void SetStep(short value)
    {
        Step = value;
    }

    internal virtual short GetPhase()
    {
        return Phase;
    }

    internal virtual void SetPhase(short value)
    {
        Phase = value;
    }

    /// <summary>
    /// Count is the only int among these values, and any int, negative included, is accepted.
    /// </summary>
    internal virtual int GetCount()
    {
        return Count;
    }

    internal virtual void SetCount(int value)
    {
        Count = value;
    }

    internal virtual bool GetIsLocked()
    {
        return IsLocked;
    }

    internal virtual void SetIsLocked(bool value)
    {
        IsLocked = value;
    }

    /// <summary>
    /// Marker holds a single char, which is '\0' until it is set.
    /// </summary>
    internal virtual char GetMarker()
    {
        return Marker;
    }

    internal virtual void SetMarker(char value)
    {
        Marker = value;
    }

    internal virtual short GetShift()
    {
        return Shift;
    }

    internal virtual void SetShift(short value)
    {
        Shift = value;
    }

    internal virtual string GetTitle()
    {
        return Title;
    }

    internal virtual void SetTitle(string value)
    {
        Title = value;
    }

    internal virtual string GetCaption()
    {
        return Caption;
    }

    internal virtual void SetCaption(string value)
    {
        Caption = value;
    }

    /// <summary>
    /// Unlike the other accessors these two are public, so an override in a subclass must also be
    /// public.
    /// </summary>
    public virtual short GetPadding()
    {
        return Padding;
    }

    public virtual void SetPadding(short value)
    {
        Padding = value;
    }

    /// <summary>
    /// The fields are internal, so any code in the assembly can read or write them directly,
    /// bypassing the virtual accessors and whatever a subclass overrides there.
    /// </summary>
    internal GammaKind Owner;

    /// <summary>
    /// The bool flags IsActive, IsVisible and IsLocked are independent, and setting one never
    /// changes another.
    /// </summary>
    internal bool IsActive;

    /// <summary>
    /// The three arrays may be null or of any length, and nothing ties their lengths to each other.
    /// </summary>
    internal short[] Indices;

    internal short[] Weights;

    internal short[] Offsets;

    internal GradientMode Brush;

    internal EdgeKind Style;

    internal LayoutInfo2 Layout;

    internal short Left;

    internal short Top;

    internal short Right;

    internal Variant Palette;

    internal bool IsVisible;

    internal RecordVariant Theme;

    internal short Bottom;

    internal short Margin;

    internal short Padding;

    internal StepKind Border;

    internal ColorCode Cursor;

    internal ImageCompression2 Font;

    internal string Label;

    internal IconData Icon;

    internal BlendMode3 Badge;

    internal SelectionMode Shadow;

    internal short Spacing;

    internal short Gap;

    internal short Depth;

    internal short Rank;

    internal short Slot;

    internal short Step;

    internal short Phase;

    internal int Count;

    internal bool IsLocked;

    internal char Marker;

    internal short Shift;

    internal string Title;

    /// <summary>
    /// Field order has no effect on behaviour, since nothing in this class enumerates or serializes
    /// the fields.
    /// </summary>
    internal string Caption;
}
