/// <summary>
/// Clears the buffer before the base body read and seeks to the owner handle before the base tail
/// read. Its text read is a plain string read.
/// </summary>
internal sealed class CadCoreStateBase : AcshWedgeClassWriter
{
    public override void ReadBody()
    {
        ClearBuffer();

        base.ReadBody();
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }
}
