/// <summary>
/// A chunk derived from DjvuChunk that reports kind Incl and whose body is a single include
/// identifier, kept as a string and returned by GetIncludeId.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class IncludeRule : DjvuChunk
{
    [Newtonsoft.Json.JsonPropertyAttribute]
    private string includeID;

    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.Incl;
    }

    public string GetIncludeId()
    {
        return includeID;
    }

    private void SetIncludeId(string value)
    {
        if (GetIncludeId() != value)
        {
            includeID = value;
        }
    }

    protected override void ParseBody(SerializableBinaryReader reader)
    {
        // The whole body, GetLength() in size, is read as one UTF-8 string.
        includeID = reader.ReadUtf8String(GetLength());
    }
}
