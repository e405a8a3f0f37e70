/// <summary>
/// Supplies a fixed name string from StringDecoder through the GetName override.
/// </summary>
[Tag]
internal sealed class NameProvider : ColorEntry
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312958410);
    }
}
