/*
 * Opt-in JSON page frame record whose GetSecondCode returns a fixed constant.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class MetaRecordFirst : PageFrameRecord
{
    public override int GetSecondCode()
    {
        return 1399802949;
    }
}
