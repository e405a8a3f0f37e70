/// <summary>
/// A font without any usable text encoding tables.  This particular font
/// is used for reverse engineered TrueType fonts, especially for the
/// TrueType fonts in PDF documents.
/// </summary>
internal sealed class TrackingTextFormatter : RangeCharacterMap {
    /// <summary>
    /// Created only if tracking was enabled during construction; otherwise it stays null.
    /// </summary>
    private readonly ChannelReader reader;

    internal TrackingTextFormatter(RenderContext3 context, System.Drawing.FontStyle style, FontMetrics2 metrics, CompressionKind compression) : base(context, style, metrics, compression)
    {
        SetSecondaryMetrics(new ImageElementRenderer(context, this));
        SetMinChar((char)RangeCharacterMap.MaxCharCode);
        // Holds one flag per character code from 0 to MaxCharCode, hence the + 1.
        SetCharMap(new bool[RangeCharacterMap.MaxCharCode + 1]);
        if (IsTrackingEnabled())
        {
            reader = new ChannelReader(metrics, false, false);
        }
    }

    internal override string GetFamilyName()
    {
        return StringTable.GetString(1522550804);
    }

    public override void WriteData(System.IO.Stream stream)
    {
        if (IsTrackingEnabled())
        {
            // Tracking output is written to the stream before the base data.
            reader.clha(stream, true, false);
        }

        base.WriteData(stream);
    }

    private bool IsTrackingEnabled()
    {
        // Read anew from EnvironmentInfo.azfa on each call, not stored.
        return EnvironmentInfo.azfa();
    }

    internal override void MarkCharacters(string text)
    {
        if (IsTrackingEnabled())
        {
            for (int index = 0; index < text.Length; index++)
            {
                char character = text[index];
                // Each character goes to reader.clgz before the base class marks the whole string.
                reader.clgz(character);
            }
        }

        base.MarkCharacters(text);
    }

    protected override string BuildName()
    {
        System.Text.StringBuilder name = new System.Text.StringBuilder();
        name.Append(GetRawName());

        // The combined check comes first because either single check alone would also pass for a
        // bold italic face.
        if (IsSyntheticBold() && IsSyntheticItalic())
        {
            name.Append(StringTable.GetString(1522555032));
        }
        else if (IsSyntheticBold())
        {
            name.Append(StringTable.GetString(1522555018));
        }
        else if (IsSyntheticItalic())
        {
            name.Append(StringTable.GetString(1522555774));
        }

        // Every occurrence of one table string is removed from the finished name, including any
        // inside the raw name.
        return name.Replace(StringTable.GetString(1522931482), string.Empty).ToString();
    }
}
