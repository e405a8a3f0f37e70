/*
 * Adds buffer and handle steps around the base flag object, reads and writes its text as plain
 * strings, and treats the reactor count as zero without writing one.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class DecoratedStateHandler : FlagObject
{
    public override void ReadBody()
    {
        // The buffer is cleared first, so the base body read starts from empty.
        ClearBuffer();
        base.ReadBody();
    }
    public override void Process(BitWriter5 writer)
    {
        // The base output is wrapped in a new buffer, which is committed only after the base
        // processing returns.
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }
    internal override string ReadText()
    {
        return ReadString();
    }
    internal override void WriteText(string text)
    {
        WriteString(text);
    }
    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }
    protected override void WriteFields(BitWriter5 writer)
    {
        ResetHandleBase();
        base.WriteFields(writer);
    }
    protected override int ReadNumReactors()
    {
        // Reads report no reactors and consume nothing, which matches WriteCount writing nothing.
        return 0;
    }
    protected override void WriteCount(int count)
    {
    }
}
