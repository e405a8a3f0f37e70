/// <summary>
/// Holds one settings instance, created eagerly with Mode set to Standard, and returns it from
/// every GetInstance call.
/// </summary>
internal sealed class SharedSettings : SingletonBase
{
    private SharedSettings()
    {
        Mode = ConversionMode.Standard;
    }

    private static readonly SharedSettings _instance = new SharedSettings();

    public static SharedSettings GetInstance()
    {
        return _instance;
    }
}
