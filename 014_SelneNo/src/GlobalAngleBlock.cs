/// <summary>
/// Holds one integer angle as a resource with id 1037. Its content is that value written as four
/// big-endian bytes, which is why GetDataSize returns 4. Member serialization is opt-in, so
/// GlobalAngle is its only JSON member.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class GlobalAngleBlock : PsdResource
{
    private int m_globalAngle;

    [Newtonsoft.Json.JsonConstructor]
    public GlobalAngleBlock()
    {
        SetId(1037);
    }

    public override int GetDataSize() => 4;

    public override int __nfa74e152abbf41e67f20c2b3() => 5;

    [Newtonsoft.Json.JsonProperty]
    public int GlobalAngle { get => m_globalAngle; set => m_globalAngle = value; }

    protected override void WriteContent(SelneNo.StreamContainer container)
    {
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(GlobalAngle));
    }
}
