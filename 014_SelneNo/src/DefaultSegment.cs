/// <summary>
/// Color entry whose type name is a decoded string constant.
/// </summary>
[Tag]
internal class DefaultSegment : ColorEntry
{
    public override string GetTypeName()
    {
        return StringDecoder.DecodeString(312958419);
    }
}
