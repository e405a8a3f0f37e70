/// <summary>
/// Holds a pair of byte arrays.
/// </summary>
internal sealed class ByteArrayPair
{
    /// <summary>
    /// The first array.
    /// </summary>
    internal byte[] primary;

    /// <summary>
    /// The second array.
    /// </summary>
    internal byte[] secondary;

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteArrayPair" /> class.
    /// </summary>
    /// <param name="first">The first array.</param>
    /// <param name="second">The second array.</param>
    internal ByteArrayPair(byte[] first, byte[] second)
    {
        // The arrays are stored by reference, not copied, and either may be null.
        primary = first;
        secondary = second;
    }
}
