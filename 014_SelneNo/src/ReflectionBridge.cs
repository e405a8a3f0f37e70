/// <summary>
/// Invokes a fixed member on the shared script engine with the string and casts the result to int.
/// </summary>
[Opaque]
internal static class ReflectionBridge
{
    [Opaque]
    public static int InvokeBridgeAsInt(string imageBytes)
    {
        object[] args = new object[1];
        args[0] = imageBytes;
        return (int) ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "d)El>`5T`:", args);
    }
}
