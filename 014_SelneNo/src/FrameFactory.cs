/// <summary>
/// Creates filter sources and encoders for the font's tables.
/// </summary>
internal class FrameFactory : IFontFactory, IEncoderProvider
{
    private TrueTypeFont font;
    /// <summary>
    /// Encoders are built lazily, one for each option branch, and then reused. Default uses the
    /// header table's pen, and any other option uses the font header's pen.
    /// </summary>
    private CachedEncoder primaryEncoder;
    private CachedEncoder secondaryEncoder;

    public FrameFactory(TrueTypeFont font)
    {
        this.font = font;
    }

    /// <summary>
    /// Any option other than Default goes to the font header's frame list, so options split into
    /// exactly two paths.
    /// </summary>
    IFilterSource IFontFactory.CreateFont(RuleOptions options, int index)
    {
        if (options == RuleOptions.Default)
        {
            return CreateFromHeaderTable(index, options);
        }

        return CreateFromFontHeader(index, options);
    }

    /// <summary>
    /// Only the first call in each branch fixes the options stored in that encoder. A later call
    /// with a different non-Default option still gets the encoder built with the first one.
    /// </summary>
    public IEventWriter CreateEncoder(RuleOptions options)
    {
        if (options == RuleOptions.Default)
        {
            if (primaryEncoder == null)
            {
                primaryEncoder = new CachedEncoder(font.GetTableDirectory().GetHeaderTable().GetPen(), options, this);
            }

            return primaryEncoder;
        }

        if (secondaryEncoder == null)
        {
            secondaryEncoder = new CachedEncoder(font.GetTableDirectory().GetFontHeader().GetPen(), options, this);
        }

        return secondaryEncoder;
    }

    private IFilterSource CreateFromHeaderTable(int index, RuleOptions options)
    {
        HeaderBlock header = font.GetTableDirectory().GetHeaderTable();
        // The index is used directly on the entry list, so it must fall within the header table's
        // entries.
        PlaceholderPixelLoader entry = header.GetEntries()[index];
        switch (entry.GetFlags())
        {
            case 1:
                return new ItemArrayInitializer(entry, options);
            case 2:
                return new ElementBinder2(entry, options);
            // Flag values 4 and 6 share one builder.
            case 4:
            case 6:
                return new ItemArrayInitializer2(entry, options);
            case 8:
                // Flag 8 here, like flags 5 and 6 in CreateFromFontHeader, also receives this
                // factory as a third argument.
                return new ChunkArrayLoader(entry, options, this);
            // Any other flag value, including 3 and 5 in this table, raises FontFormatException
            // with the flag formatted into the message.
            default:
                throw new FontFormatException(string.Format(StringTable.GetString(1522870370), entry.GetFlags()));
        }
    }

    private IFilterSource CreateFromFontHeader(int index, RuleOptions options)
    {
        ImageFrameSet frames = font.GetTableDirectory().GetFontHeader();
        DefaultPlaceholder entry = frames.GetPixels()[index];
        switch (entry.GetFlags())
        {
            case 1:
                return new ItemListBuilder(entry, options);
            case 2:
                return new ElementArrayBuilder(entry, options);
            case 3:
                return new ItemListBuilder2(entry, options);
            case 4:
                return new ChildLoader(entry, options);
            case 5:
                return new ChildNodeBuilder(entry, options, this);
            case 6:
                return new ItemBuilder(entry, options, this);
            default:
                throw new FontFormatException(string.Format(StringTable.GetString(1522870370), entry.GetFlags()));
        }
    }
}
