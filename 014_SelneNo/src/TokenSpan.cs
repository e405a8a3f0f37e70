/// <summary>
/// A token covering part of a character source. It holds start and end indices, a level, previous
/// and next indices that default to -1, and start and end offsets into a CharReader. The
/// IGlyphEntry accessors map onto these fields under other names: LeftEdge is startIndex, TopEdge
/// is endIndex, RightEdge is previousIndex, BottomEdge is level and SortOrder is nextIndex. Text is
/// either supplied directly or read lazily from the source offsets and then cached.
/// </summary>
internal class TokenSpan
    : IGlyphEntry
{
    #region Protected Fields
    protected internal int startIndex;

    protected internal int endIndex;

    protected internal int level;
    /// <summary>
    /// Marked NonSerialized, so a serializer that honours the attribute drops the reader; only a
    /// caption already cached in text survives.
    /// </summary>
    [System.NonSerialized]
    protected internal CharReader source;

    protected internal string text;
    protected internal int startOffset;
    protected internal int endOffset;

    protected internal int previousIndex = -1;

    protected internal int nextIndex = -1;
    #endregion

    #region Constructors

    public TokenSpan(int startIndex)
    {
        this.startIndex = startIndex;
    }

    public TokenSpan(CharReader source, int startIndex, int level, int startOffset, int endOffset)
    {
        this.source = source;
        this.startIndex = startIndex;
        this.level = level;
        this.startOffset = startOffset;
        this.endOffset = endOffset;
    }

    public TokenSpan(int startIndex, string text)
    {
        this.startIndex = startIndex;
        this.level = 0;
        this.text = text;
    }

    /// <summary>
    /// Copies each field through its renamed IGlyphEntry getter, and GetCaption on the value may
    /// trigger that value's lazy read. The source reader is never copied, so the copy's caption
    /// stays fixed at whatever was read here.
    /// </summary>
    public TokenSpan(IGlyphEntry value)
    {
        this.text = value.GetCaption();
        this.startIndex = value.GetLeftEdge();
        this.endIndex = value.GetTopEdge();
        this.nextIndex = value.GetSortOrder();
        this.previousIndex = value.GetRightEdge();
        this.level = value.GetBottomEdge();
        // Offsets are not part of IGlyphEntry, so they are copied only from another TokenSpan and
        // stay zero otherwise.
        TokenSpan span = value as TokenSpan;
        if (span != null)
        {
            this.startOffset = span.startOffset;
            this.endOffset = span.endOffset;
        }
    }
    #endregion

    #region Methods

    public virtual int GetLeftEdge()
    {
        return this.startIndex;
    }

    public virtual void SetLeftEdge(int value)
    {
        this.startIndex = value;
    }

    public virtual int GetTopEdge()
    {
        return this.endIndex;
    }

    public virtual void SetTopEdge(int value)
    {
        this.endIndex = value;
    }

    public virtual int GetRightEdge()
    {
        return this.previousIndex;
    }

    public virtual void SetRightEdge(int value)
    {
        this.previousIndex = value;
    }

    public virtual int GetBottomEdge()
    {
        return this.level;
    }

    public virtual void SetBottomEdge(int value)
    {
        this.level = value;
    }

    public virtual int GetStartOffset()
    {
        return this.startOffset;
    }

    public virtual void SetStartOffset(int value)
    {
        this.startOffset = value;
    }

    public virtual int GetEndOffset()
    {
        return this.endOffset;
    }

    public virtual void SetEndOffset(int value)
    {
        this.endOffset = value;
    }

    public virtual int GetSortOrder()
    {
        return this.nextIndex;
    }

    public virtual void SetSortOrder(int value)
    {
        this.nextIndex = value;
    }

    public virtual CharReader GetSource()
    {
        return this.source;
    }

    public virtual void SetSource(CharReader value)
    {
        this.source = value;
    }

    /// <summary>
    /// Cached text wins. Only when there is no cached text and a source exists does this read the
    /// text with the two offsets and cache it. After that, changing the offsets or the source has
    /// no effect until SetCaption(null) clears the cache.
    /// </summary>
    public virtual string GetCaption()
    {
        if (this.text != null)
        {
            return this.text;
        }

        if (this.source == null)
        {
            return null;
        }

        this.text = this.source.GetText(this.startOffset, this.endOffset);
        return this.text;
    }

    public virtual void SetCaption(string value)
    {
        this.text = value;
    }

    public override string ToString()
    {
        string levelText = string.Empty;
        // The level part is added only for levels above zero, so level 0 or a negative level
        // prints nothing there.
        if (this.level > 0)
        {
            levelText = StringDecoder.DecodeString(312692207) + this.level.ToString();
        }

        string captionText = this.GetCaption();
        if (captionText != null)
        {
            // Three substring replacements run on the caption before it is embedded, and a null
            // caption is shown as a fixed placeholder instead. Because this calls GetCaption,
            // printing a span can read and cache its text.
            captionText = captionText.Replace(StringDecoder.DecodeString(312691327), StringDecoder.DecodeString(312691319));
            captionText = captionText.Replace(StringDecoder.DecodeString(312691213), StringDecoder.DecodeString(312691205));
            captionText = captionText.Replace(StringDecoder.DecodeString(312691227), StringDecoder.DecodeString(312691219));
        }
        else
        {
            captionText = StringDecoder.DecodeString(312692223);
        }

        return StringDecoder.DecodeString(312692111)
            + this.GetSortOrder().ToString() + StringDecoder.DecodeString(312692183)
            + this.startOffset.ToString() + StringDecoder.DecodeString(312691267)
            + this.endOffset.ToString() + StringDecoder.DecodeString(312691779)
            + captionText + StringDecoder.DecodeString(312692125)
            + this.startIndex.ToString() + StringDecoder.DecodeString(312691303)
            + levelText + StringDecoder.DecodeString(312692183)
            + this.endIndex.ToString() + StringDecoder.DecodeString(312691267)
            + this.GetRightEdge().ToString()
            + StringDecoder.DecodeString(312692115);
    }
    #endregion
}
