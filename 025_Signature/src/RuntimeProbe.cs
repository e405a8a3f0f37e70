/// <summary>
/// Resolves, once in the static constructor, whether Type.GetType finds the name StringDecryptor
/// returns, treating any exception as unavailable, and returns that cached answer.
/// </summary>
internal static class RuntimeProbe
{
    private readonly static bool isTypeAvailable;

    static RuntimeProbe()
    {
        try
        {
            RuntimeProbe.isTypeAvailable = System.Type.GetType(StringDecryptor.GetString(-2029198272)) != null;
        }
        catch
        {
            RuntimeProbe.isTypeAvailable = false;
        }
    }

    public static bool IsTypeAvailable()
    {
        return RuntimeProbe.isTypeAvailable;
    }
}
