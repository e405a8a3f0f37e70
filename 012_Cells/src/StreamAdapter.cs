/// <summary>
/// Wraps the given cipher in one DigestTransform, returned directly as the stream and also used to
/// build writers for content.
/// </summary>
internal sealed class StreamAdapter : Transport {
    private readonly DigestTransform transform;

    public StreamAdapter(BlockCipher3 cipher) {
        this.transform = new DigestTransform(cipher);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.IO.Stream Stream() {
        return this.transform;
    }

    public object CreateContent() {
        // Each call makes a new writer, but the transform is shared.
        ByteWriter writer = new ByteWriter(this.transform.bjvi());
        return writer;
    }
}
