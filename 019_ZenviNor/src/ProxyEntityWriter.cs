/*
 * Codec that clears its buffer before reading a body and wraps Process in a fresh buffer that is
 * committed afterward. It reads and writes text as plain strings. It seeks to the owner handle
 * before reading the tail and resets the handle base before writing fields.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor;

internal sealed class ProxyEntityWriter : ReactorCodec {
    public sealed override void ReadBody() {
        ClearBuffer();
        base.ReadBody();
    }
    public sealed override void Process(BitWriter5 writer) {
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }
    internal sealed override string ReadText() {
        return ReadString();
    }
    internal sealed override void WriteText(string data) {
        WriteString(data);
    }
    protected sealed override void ReadTail() {
        SeekToOwnerHandle();
        base.ReadTail();
    }
    protected sealed override void WriteFields(BitWriter5 writer) {
        ResetHandleBase();
        base.WriteFields(writer);
    }
}
