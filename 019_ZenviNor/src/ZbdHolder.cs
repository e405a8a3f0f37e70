/// <summary>
/// Holds a RenderContext3 payload that starts as a new instance, so it is set until a caller
/// replaces it.
/// </summary>
internal sealed class ZbdHolder : CountSource
{
    private RenderContext3 payload;

    public ZbdHolder()
    {
        Payload(new RenderContext3());
    }

    public RenderContext3 Payload()
    {
        return payload;
    }

    public void Payload(RenderContext3 value)
    {
        payload = value;
    }
}
