/// <summary>
/// Listener whose factory returns a new instance on each call, and whose three handlers ignore the
/// exception they receive.
/// </summary>
internal sealed class NoOpListener : EventListenerBase
{
    public static EventListenerBase Create()
    {
        return new NoOpListener();
    }

    public void __n4de7db0701e0becb6b870853(DecodeException2 exception)
    {
    }

    public void __n3f05cde3bb05665296b9acff(DecodeException2 exception)
    {
    }

    public void __nfce6742705412f774e307d13(DecodeException2 exception)
    {
    }
}
