/// <summary>
/// Holds the formatting values of one list level and takes part in the base class's hashing and
/// equality. Each setter calls MarkDirty before storing. ComputeHash and Equals cover the same six
/// fields, so a new field must be added to both, or equal objects could hash differently.
/// </summary>
internal sealed class ListLevelProperties : StyleRef2
{
    /// <summary>
    /// Read once from ParagraphFormatData2 when the type initialises, then cast to int.
    /// </summary>
    private static readonly int DefaultStartAt = (int)ParagraphFormatData2.GetDefaultValue(1120);
    /// <summary>
    /// Default list level alignment.
    /// </summary>
    private static readonly ZenbeMex.Lists.ListLevelAlignment DefaultAlignment = ZenbeMex.Lists.ListLevelAlignment.Left;
    private static readonly int DefaultTextIndent = (int)ParagraphFormatData2.GetDefaultValue(1110);
    private int startAt = DefaultStartAt;
    private int textIndent = DefaultTextIndent;
    private ZenbeMex.Lists.ListLevelAlignment alignment = DefaultAlignment;
    /// <summary>
    /// These three have no initialiser and start at their type's default value.
    /// </summary>
    private ZenbeMex.Lists.ListTrailingCharacter trailingCharacter;
    private int restartAfterLevel;
    private ZenbeMex.NumberStyle numberStyle;
    public ListLevelProperties(MappingCaches caches, bool filterByDefaultValues) : base(caches)
    {
        // SuppressDefaults runs only when asked for, after the base constructor has run.
        if (filterByDefaultValues) SuppressDefaults();
    }
    internal int StartAt()
    {
        return startAt;
    }
    internal void StartAt(int value)
    {
        // MarkDirty is called even when the new value equals the old one.
        MarkDirty();
        startAt = value;
    }
    internal int TextIndent()
    {
        return textIndent;
    }
    internal void TextIndent(int value)
    {
        MarkDirty();
        textIndent = value;
    }
    internal ZenbeMex.NumberStyle NumberStyle()
    {
        return numberStyle;
    }
    internal void NumberStyle(ZenbeMex.NumberStyle value)
    {
        MarkDirty();
        numberStyle = value;
    }
    /// <summary>
    /// Returns list level alignment.
    /// </summary>
    internal ZenbeMex.Lists.ListLevelAlignment Alignment()
    {
        return alignment;
    }
    internal void Alignment(ZenbeMex.Lists.ListLevelAlignment value)
    {
        MarkDirty();
        alignment = value;
    }
    internal ZenbeMex.Lists.ListTrailingCharacter TrailingCharacter()
    {
        return trailingCharacter;
    }
    internal void TrailingCharacter(ZenbeMex.Lists.ListTrailingCharacter value)
    {
        MarkDirty();
        trailingCharacter = value;
    }
    internal int RestartAfterLevel()
    {
        return restartAfterLevel;
    }
    internal void RestartAfterLevel(int value)
    {
        MarkDirty();
        restartAfterLevel = value;
    }
    protected override void ComputeHash()
    {
        // Fields are fed in a fixed order; reordering them changes the hash of every instance.
        this.Accumulate(startAt);
        this.Accumulate(textIndent);
        this.Accumulate((int)alignment);
        this.Accumulate((int)trailingCharacter);
        this.Accumulate(restartAfterLevel);
        AccumulateHash(numberStyle.GetHashCode());
    }
    public override bool Equals(object obj)
    {
        // The same reference returns true at once; the cast below runs only after BaseEquals has
        // returned true.
        if (obj == this)
            return true;
        if (!this.BaseEquals(obj))
            return false;
        var rhs = (ListLevelProperties)obj;
        // trailingCharacter and numberStyle are read through the other object's getters, which
        // return the fields unchanged, so the comparison is the same as reading the fields
        // directly.
        return startAt == rhs.startAt &&
               textIndent == rhs.textIndent &&
               alignment == rhs.alignment &&
               trailingCharacter == rhs.TrailingCharacter() &&
               restartAfterLevel == rhs.restartAfterLevel &&
               numberStyle == rhs.NumberStyle();
    }
}
