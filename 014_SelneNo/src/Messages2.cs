/// <summary>
/// Shared message strings and limits.
/// </summary>
[Tag]
internal sealed class Messages2
{
    /// <summary>
    /// The first message.
    /// </summary>
    public static readonly string MessageFirst = StringDecoder.DecodeString(312607308);

    /// <summary>
    /// The second message.
    /// </summary>
    public static readonly string MessageSecond = StringDecoder.DecodeString(312607342);

    /// <summary>
    /// The third message.
    /// </summary>
    public static readonly string MessageThird = StringDecoder.DecodeString(312607342);

    /// <summary>
    /// The first limit.
    /// </summary>
    public static readonly int LimitOne = 26;

    /// <summary>
    /// The second limit.
    /// </summary>
    public static readonly int LimitTwo = 11;
}
