/// <summary>
/// A CodecBase subtype with no state of its own and a parameterless constructor.
/// </summary>
internal sealed class DefaultHandler5: CodecBase
{
    public DefaultHandler5()
    {
    }
}
