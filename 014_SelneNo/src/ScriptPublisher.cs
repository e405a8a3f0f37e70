/// <summary>
/// Runs the shared script engine's nzs on the resource stream with an empty string and a single
/// argument, either the int array or the byte array.
/// </summary>
internal sealed class ScriptPublisher
{
    public static void Publish(int[] data)
    {
        object[] arguments = new object[1];
        arguments[0] = data;
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    public static void Publish(byte[] data)
    {
        object[] arguments = new object[1];
        arguments[0] = data;
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }
}
