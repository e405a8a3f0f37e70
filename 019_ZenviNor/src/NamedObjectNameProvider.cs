/*
 * Record reader that clears its buffer before the base body read, reads text as plain strings and
 * seeks to the owner handle before the base tail read.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class NamedObjectNameProvider : CadObjectRecord2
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
