/// <summary>
/// Holds one shared instance, created eagerly when the type is initialised, with the mode set to
/// Default.
/// </summary>
internal sealed class DefaultSettingsHolder : SingletonBase
{
    private DefaultSettingsHolder() => this.mode = ConversionMode.Default;

    private static readonly DefaultSettingsHolder Instance = new DefaultSettingsHolder();

    public static DefaultSettingsHolder GetInstance() => DefaultSettingsHolder.Instance;
}
