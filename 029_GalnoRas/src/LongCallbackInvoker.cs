/// <summary>
/// Holds an Action&lt;long&gt; and forwards each Invoke value to it unchanged.
/// </summary>
internal class LongCallbackInvoker
{
    private readonly System.Action<long> callback;

    public LongCallbackInvoker(System.Action<long> callback)
    {
        this.callback = callback;
    }

    public void Invoke(long value)
    {
        callback(value);
    }
}
