/// <summary>
/// Returns the input array itself, ignoring offset and count.
/// </summary>
internal sealed class PassthroughFilter : IByteTransformer {
public PassthroughFilter() : base() {
}

public byte[] ProcessBytes(byte[] data, int offset, int count) {
return data;
}
}
