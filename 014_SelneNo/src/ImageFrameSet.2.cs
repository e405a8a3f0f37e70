/// <summary>
/// Record holding a list of frame entries.
/// </summary>
internal sealed class ImageFrameSet : BaseRecord
{
    /// <summary>
    /// The frame list is not set by either constructor and is returned as it stands.
    /// </summary>
    private RecordList<DefaultPlaceholder> frames;

    internal ImageFrameSet(FontFile file, TrueTypeFont font)
        : base(file, font)
    {
    }

    internal ImageFrameSet(LayoutContext context, uint tag, uint offset, uint length)
        : base(context, tag, offset, length)
    {
    }

    /// <summary>
    /// Gets the record name.
    /// </summary>
    public static string GetDisplayName()
    {
        return StringTable.GetString(1523050587);
    }

    /// <summary>
    /// Gets the list of entries.
    /// </summary>
    public RecordList<DefaultPlaceholder> GetPixels()
    {
        return frames;
    }
}
