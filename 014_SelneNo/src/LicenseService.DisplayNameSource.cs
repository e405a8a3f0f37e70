/// <summary>
/// Gets the display name by decoding one fixed numbered string entry.
/// </summary>
[Tag]
internal sealed class DisplayNameSource : DefaultSegment
{
    /// <inheritdoc />
    public override string DisplayName
    {
        get
        {
            return StringDecoder.DecodeString(312958205);
        }
    }
}
