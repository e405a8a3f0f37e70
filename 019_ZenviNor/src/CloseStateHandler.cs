/*
 * Clears the buffer before the base body read and seeks to the owner handle before the base tail
 * read.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CloseStateHandler : ObjectContextHandler
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }
    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }
}
