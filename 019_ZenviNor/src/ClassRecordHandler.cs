/*
 * Wraps each step of the base polyline handler with buffer or handle setup. Reading clears the
 * buffer and seeks to the owner handle first. Writing runs inside a started and committed buffer
 * and resets the handle base, and text goes through plain string read and write.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.SummaryInfo;

internal sealed class ClassRecordHandler : PolylineHandler3 {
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
