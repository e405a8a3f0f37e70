/// <summary>
/// Sends messages and reads values through a BridgeInvoker, opening a new resource stream on each
/// call. Notify and Report both pack the reporter, the category and the message into a
/// three-element array and differ only in the key they pass. The two static readers pass no
/// arguments and unbox the returned object as a decimal.
/// </summary>
internal sealed class TelemetryReporter
{
    public void Notify(string category, string message)
    {
        object[] arguments = new object[3];
        arguments[0] = this;
        arguments[1] = category;
        arguments[2] = message;
        BridgeInvoker invoker = Resources.GetInvoker();
        System.IO.Stream resource = Resources.OpenResource();
        string key = "dP`p>1,CW6";
        invoker.Invoke(resource, key, arguments);
    }

    private void Report(string category, string message)
    {
        object[] arguments = new object[3];
        arguments[0] = this;
        arguments[1] = category;
        arguments[2] = message;
        BridgeInvoker invoker = Resources.GetInvoker();
        System.IO.Stream resource = Resources.OpenResource();
        string key = "<AlZk1,CW8";
        invoker.Invoke(resource, key, arguments);
    }

    public static decimal ReadFirstDecimal()
    {
        // The cast is an unboxing conversion, so a non-decimal result throws InvalidCastException
        // and a null result throws NullReferenceException.
        return (decimal)Resources.GetInvoker().InvokeWithResult(Resources.OpenResource(), "\"#_tn1,CW:", null);
    }

    public static decimal ReadSecondDecimal()
    {
        return (decimal)Resources.GetInvoker().InvokeWithResult(Resources.OpenResource(), ":,Xpd1,CW:", null);
    }
}
