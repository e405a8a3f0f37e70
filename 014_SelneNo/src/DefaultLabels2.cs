/// <summary>
/// Holds default labels and the version numbers.
/// </summary>
[TagAttribute]
internal sealed class DefaultLabels2
{
    /// <summary>
    /// Gets the primary label
    /// </summary>
	public static readonly string PrimaryLabel = StringDecoder.DecodeString(312607342);

    /// <summary>
    /// Gets the alternate label
    /// </summary>
	public static readonly string AlternateLabel = StringDecoder.DecodeString(312607342);

    /// <summary>
    /// Gets the extra label
    /// </summary>
	public static readonly string ExtraLabel = StringDecoder.DecodeString(312607308);

    /// <summary>
    /// Gets the major version
    /// </summary>
	public static readonly int MajorVersion = 26;

    /// <summary>
    /// Gets the minor version
    /// </summary>
	public static readonly int MinorVersion = 11;
}
