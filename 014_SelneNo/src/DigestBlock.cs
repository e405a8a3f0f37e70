/*
 * Resource block holding a raw digest byte array, serialized to JSON through its opted-in Digest
 * property and written as block content unchanged.
 */
using SelneNo;

using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class DigestBlock : PsdResource
{
    private byte[] _digest;

    [JsonConstructor]
    public DigestBlock()
    {
        SetId(1061);
    }

    /// <summary>
    /// The reported size is fixed at 16 bytes, whatever the length of the Digest array.
    /// </summary>
    public override int GetDataSize()
    {
        return 16;
    }

    [JsonProperty]
    public byte[] Digest
    {
        get
        {
            return _digest;
        }

        set
        {
            _digest = value;
        }
    }

    public override int GetRecordCode()
    {
        return 7;
    }

    protected override void WriteContent(StreamContainer streamContainer)
    {
        StreamContainer bs = streamContainer;
        bs.Write(Digest);
    }
}
