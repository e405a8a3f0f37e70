/// <summary>
/// Clears its buffer before base body reading, seeks the owner handle before the base tail, and
/// reads text through ReadString.
/// </summary>
internal sealed class ReferenceNode2 : SphereClassEntity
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
