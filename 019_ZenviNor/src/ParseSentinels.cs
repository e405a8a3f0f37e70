internal static class ParseSentinels
{
    public static readonly int ReservedValue = 4;

    public static readonly int NoneValue = -1;

    /// <summary>
    /// Gets the value indicating the end of the entity sequence.
    /// </summary>
    public static readonly IIdentityProperties EndOfInput = new ReferenceEntry(NoneValue);

    public static readonly IIdentityProperties Empty = new ReferenceEntry(0);

    /// <summary>
    /// Skipped is compared by reference, so it stays distinct from Empty even though both are built
    /// from 0.
    /// </summary>
    public static readonly IIdentityProperties Skipped = new ReferenceEntry(0);
}
