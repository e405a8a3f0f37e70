/// <summary>
/// Forwards calls to a shared script engine along with a resource stream. Notify sends this
/// instance, name and value as a three-element argument array. QueryTotal and QueryAmount make the
/// same argument-less call and unbox the result as decimal, throwing if it is not a boxed decimal.
/// </summary>
internal sealed class RuntimeBridge
{
    public void Notify(string name, string value)
    {
        object[] arguments = new object[3];
        arguments[0] = this;
        arguments[1] = name;
        arguments[2] = value;
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    public static decimal QueryTotal()
    {
        return (decimal)ScriptResourceLoader.GetSharedEngine().InvokeValue(ScriptResourceLoader.GetResourceStream(), "", null);
    }

    public static decimal QueryAmount()
    {
        return (decimal)ScriptResourceLoader.GetSharedEngine().InvokeValue(ScriptResourceLoader.GetResourceStream(), "", null);
    }
}
