[TagAttribute]
internal sealed class ByteArrayLoader : DecodedBlockObject
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ByteArrayLoader" /> class.
    /// </summary>
    /// <param name="data">The data.</param>
    public ByteArrayLoader(byte[] data) : base(data)
    {
        // Runs after the base constructor, so the owner kind is set on a fully built base.
        this.SetOwner(ParameterKind.ByteArray);
    }
}
