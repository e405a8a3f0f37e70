/// <summary>
/// Its static Create returns AppConfig.Enabled on every call, with no other logic.
/// </summary>
internal sealed class ValueFactory2
{
    public static AppConfig Create()
    {
        return AppConfig.Enabled;
    }
}
