/// <summary>
/// Raw byte payload tagged with a signature and a key, both serialised through the Json.NET
/// constructor, which also passes the key to ResolveSpecificity. The first and second codes return
/// signature and key, the third returns the payload length (zero when data is null) and the fourth
/// is always zero. WriteBody writes a key header when IsResolved holds, otherwise the default
/// header, then the data. The key header signature is chosen by whether version equals 2.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class KeyedBlock : ResourceBase
{
    [Newtonsoft.Json.JsonProperty]
    private readonly int signature;

    [Newtonsoft.Json.JsonProperty]
    private readonly int key;

    [Newtonsoft.Json.JsonProperty]
    private byte[] data;

    [Newtonsoft.Json.JsonConstructor]
    public KeyedBlock(int signature, int key)
    {
        this.signature = signature;
        this.key = key;
        ResolveSpecificity(key);
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFirstCode()
    {
        return signature;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSecondCode()
    {
        return key;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetThirdCode()
    {
        int size = 0;
        if (data != null)
        {
            size += data.Length;
        }

        return size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFourthCode()
    {
        return 0;
    }

    public override void WriteBody(SelneNo.StreamContainer stream, int version)
    {
        if (IsResolved())
        {
            WriteKeyHeader(stream, version);
        }
        else
        {
            WriteDefaultHeader(stream);
        }

        stream.Write(data);
    }

    private void WriteKeyHeader(SelneNo.StreamContainer stream, int version)
    {
        int headerSignature = version == 2 ? 943863348 : 943868237;
        WriteHeader(stream, headerSignature);
    }
}
