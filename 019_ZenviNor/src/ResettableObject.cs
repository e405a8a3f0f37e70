/// <summary>
/// Clears the buffer before the body is read and seeks to the owner handle before the tail.
/// </summary>
internal sealed class ResettableObject : MTextAttributeRecord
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
