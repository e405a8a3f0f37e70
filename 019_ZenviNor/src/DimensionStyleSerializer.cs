/// <summary>
/// Clears the buffer before the base body read and seeks to the owner handle before the base tail
/// read.
/// </summary>
internal sealed class DimensionStyleSerializer : RadialDimensionState
{
    public override void ReadBody()
    {
        this.ClearBuffer();
        base.ReadBody();
    }

    protected override void ReadTail()
    {
        this.SeekToOwnerHandle();
        base.ReadTail();
    }
}
