/// <summary>
/// Abstract base for sources that hand out one byte for each ReadByte call.
/// </summary>
internal abstract class ByteSource {
    public abstract byte ReadByte();
    protected ByteSource() {
    }
}
