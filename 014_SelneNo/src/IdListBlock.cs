/*
 * Resource block with id 1072 that carries a raw ID byte array, serialized to JSON only through
 * its opted-in IDs property and written out as those bytes.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class IdListBlock : PsdResource
{
    private byte[] ids;
    [JsonConstructor]
    public IdListBlock()
    {
        SetId(1072);
    }
    public override int GetDataSize()
    {
        // When IDs is null, it is set to a single zero byte and the size is 1, so a WriteContent
        // after this writes that byte.
        if (IDs != null)
        {
            return IDs.Length;
        }

        IDs = new byte[1];
        return 1;
    }
    public override int GetMemberSize()
    {
        return 8;
    }
    [JsonProperty]
    public byte[] IDs
    {
        get { return ids; }
        set { ids = value; }
    }
    protected override void WriteContent(StreamContainer container)
    {
        container.Write(IDs);
    }
}
