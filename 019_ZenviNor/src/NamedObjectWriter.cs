/*
 * Adjusts the ExtentsUpdater read and write passes. Reading clears the buffer first and seeks to
 * the owner handle before the tail. Writing wraps the base work in a fresh buffer that is
 * committed afterwards and resets the handle base before the fields. Text uses plain strings in
 * both directions.
 */
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class NamedObjectWriter : ExtentsUpdater
{
    public override void ReadBody()
    {
        this.ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        this.StartNewBuffer();
        base.Process(writer);
        this.CommitBuffer();
    }

    internal override string ReadText()
    {
        return this.ReadString();
    }

    internal override void WriteText(string value)
    {
        this.WriteString(value);
    }

    protected override void ReadTail()
    {
        this.SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        this.ResetHandleBase();
        base.WriteFields(writer);
    }
}
