internal static partial class CharCodec
{
    /// <summary>
    /// Assigned only during static initialization, then never reassigned.
    /// </summary>
    private static readonly StringPairMap pairMap;

    /// <summary>
    /// Readonly fixes the array reference; its elements stay writable.
    /// </summary>
    private static readonly string[] encodedStrings;
}
