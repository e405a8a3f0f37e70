/// <summary>
/// Sealed FloatSampleBuffer subclass that adds only a parameterless constructor.
/// </summary>
internal sealed class DefaultHandler2 : FloatSampleBuffer
{
    public DefaultHandler2()
    {
    }
}
