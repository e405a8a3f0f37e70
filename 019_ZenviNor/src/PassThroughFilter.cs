/// <summary>
/// Returns the same input array, ignoring offset and count entirely.
/// </summary>
internal sealed class PassThroughFilter : IBufferTransform {
    public byte[] TransformBytes(byte[] data, int offset, int count) {
        return data;
    }
}
