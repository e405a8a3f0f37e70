/// <summary>
/// Clears the buffer before reading the body, reads text as a plain string, and seeks to the owner
/// handle before the tail.
/// </summary>
internal class NamedObject2 : DictionaryObjectReader2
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
