/// <summary>
/// Represents a binary value that can also be read and written as text.
/// </summary>
internal sealed class BinaryValueText : BinaryBlobBase
{
    public BinaryValueText(bool linkToContent, bool isLazy, byte[] defaultValue)
        : base(BitConfig.VerticalMergedCellsMode, linkToContent, isLazy, defaultValue)
    {
    }

    /// <summary>
    /// The string default is stored as its ASCII bytes, and this overload is never lazy.
    /// </summary>
    public BinaryValueText(bool linkToContent, string defaultValue)
        : base(BitConfig.VerticalMergedCellsMode, linkToContent, false, AsciiEncoder.GetBytes(defaultValue))
    {
    }

    /// <summary>
    /// Gets the value as text.
    /// </summary>
    public string GetText()
    {
        return AsciiEncoder.GetString(ValueInternal);
    }

    /// <summary>
    /// Gets a copy of the byte[] value.
    /// </summary>
    public byte[] GetBytes()
    {
        // Returns a copy, so changing the array leaves the stored value as it was.
        return ByteUtil.Clone(ValueInternal);
    }
}
