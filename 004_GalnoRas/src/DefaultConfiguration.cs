/// <summary>
/// Single shared configuration, created once at type initialisation with Mode set to
/// ConversionMode.Default; GetInstance always returns it.
/// </summary>
internal sealed class DefaultConfiguration : SingletonBase {
    private DefaultConfiguration() {
        Mode = ConversionMode.Default;
    }
    private static readonly DefaultConfiguration instance = new DefaultConfiguration();
    public static DefaultConfiguration GetInstance() {
        return DefaultConfiguration.instance;
    }
}
