/// <summary>
/// Stores at most one callback. Attach and SetCallback both replace any earlier callback, and Raise
/// invokes the stored callback only when one is set, otherwise doing nothing.
/// </summary>
internal sealed class CallbackHolder : CallbackBase
{
    private CallbackAction callback;

    public CallbackAction GetCallback()
    {
        return callback;
    }

    public void SetCallback(CallbackAction callback)
    {
        this.callback = callback;
    }

    public void Attach(CallbackAction callback)
    {
        SetCallback(callback);
    }

    public void Raise()
    {
        CallbackAction action = GetCallback();
        if (action != null)
        {
            action();
        }
    }
}
