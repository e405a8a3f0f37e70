/// <summary>
/// Reads one tag byte from the stream and passes the matching reader to the handle's femg method.
/// Tag 3 reads one more byte to build a MetadataSection. Tags 0, 7, 0xEF and 0xD each select a
/// fixed reader. Any other value, including −1 at end of stream, goes to a CharacterCommand along
/// with that value.
/// </summary>
internal sealed class EntityTagReader : CodecBase3
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead() { return false; }
    public override void Serialize(System.IO.BufferedStream str)
    {
        int r = str.ReadByte();
        switch (r)
        {
            case 3:
                {
                    // This second byte is passed on without a check, even when it is −1 at end of
                    // stream.
                    r = str.ReadByte();
                    GetHandle().femg(new MetadataSection(GetHandle(), r));
                    break;
                }
            case 0:
                {
                    GetHandle().femg(new ByteSentinelReader(GetHandle()));
                    break;
                }
            case 7:
                {
                    GetHandle().femg(new HeaderValidator(GetHandle()));
                    break;
                }
            case 0xEF:
                {
                    GetHandle().femg(new ObjectDataReader5(GetHandle()));
                    break;
                }
            case 0xD:
                {
                    GetHandle().femg(new SentinelMarkerReader(GetHandle()));
                    break;
                }
            default:
                {
                    GetHandle().femg(new CharacterCommand(GetHandle(), r));
                    break;
                }
        }
    }
}
