/// <summary>
/// Clears the buffer before the base body read, reads text as a string, and seeks to the owner
/// handle before the base tail read.
/// </summary>
internal sealed class ControlBase2 : ChainedRecordBase
{
    public override void ReadBody()
    {
        ClearBuffer();

        base.ReadBody();
    }

    internal override string ReadText()
        => ReadString();

    protected override void ReadTail()
    {
        SeekToOwnerHandle();

        base.ReadTail();
    }
}
