/// <summary>
/// Style set entry with a fixed style name.
/// </summary>
internal sealed class DisplayNameEntry : StyleSetBase
{
    internal DisplayNameEntry(long aspectedTotalBytes, int committedPartCount)
        : base(aspectedTotalBytes, committedPartCount)
    {
    }

    /// <summary>
    /// Gets the style name.
    /// </summary>
    internal override string GetStyleName()
    {
        // Every entry of this type reports this same fixed style name.
        return "AsyncSaveProgress";
    }
}
