/// <summary>
/// Holds reusable buffers sized by the hasher.
/// </summary>
internal sealed class ScratchBuffers
{
    #region Fields

    /// <summary>
    /// Allocates two reusable byte buffers whose sizes come from a Sha1Hasher. The hasher's field
    /// initializer runs before the constructor body, so its sizes can be read there.
    /// </summary>
    private readonly int extraLength;
    private readonly int length;
    private readonly byte[] buffer;
    private readonly byte[] extendedBuffer;
#pragma warning disable CS0169
    private readonly Sha1Hasher hasher = new Sha1Hasher();
    Sha1Hasher primaryHasher;
    Sha1Hasher secondaryHasher;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ScratchBuffers"/> class.
    /// </summary>
    public ScratchBuffers()
    {
        extraLength = hasher.kiu();
        // The adoa value sets the length of the plain buffer.
        length = hasher.adoa();
        buffer = new byte[length];
        // The extended buffer is the plain length plus kiu; for example, 10 and 4 give 14 bytes.
        extendedBuffer = new byte[length + extraLength];
    }

    #endregion
}
