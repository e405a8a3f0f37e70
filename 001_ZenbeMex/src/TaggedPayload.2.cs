/// <summary>
/// Holds a tag plus every byte left in the stream when it is constructed. WriteContent writes both
/// through the writer's tagged form. GetPayload returns a clone of the array, so callers cannot
/// change the stored bytes.
/// </summary>
internal sealed class TaggedPayload : BinarySerializable {
    private readonly ByteClass tag;

    private readonly byte[] payload;

    internal TaggedPayload(ByteClass tagValue, PeekableStream stream) {
        tag = tagValue;
        payload = stream.ReadRemainingBytes();
    }

    public ByteClass GetTag() {
        return tag;
    }

    public byte[] GetPayload() {
        return (byte[])payload.Clone();
    }

    public override void WriteContent(BinaryObjectWriter writer) {
        writer.WriteTagged(tag, payload);
    }
}
