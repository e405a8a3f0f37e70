/// <summary>
/// Adds setup around the base steps: reading clears the buffer or seeks the owner handle first, and
/// writing fields resets the handle base first. Process wraps the base call in a new buffer and
/// then commits it.
/// </summary>
internal sealed class ProcessorBase3 : RayObjectReader
{
    public override void ReadBody() {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer) {
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }

    internal override string ReadText() {
        return ReadString();
    }

    internal override void WriteText(string text) {
        WriteString(text);
    }

    protected override void ReadTail() {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer) {
        ResetHandleBase();
        base.WriteFields(writer);
    }
}
