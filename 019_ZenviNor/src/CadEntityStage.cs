/// <summary>
/// ClearBuffer runs before the base body read, and SeekToOwnerHandle runs before the base tail
/// read.
/// </summary>
internal sealed class CadEntityStage : DimObjectContextWrapper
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
