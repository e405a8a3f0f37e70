/*
 * Marks a DjVu form node as a thumbnail form; parsing its body consumes no bytes.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ThumbnailOptions : DjvuFormNode
{
    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.Form_Thum;
    }

    protected override void ParseBody(SerializableBinaryReader reader)
    {
    }
}
