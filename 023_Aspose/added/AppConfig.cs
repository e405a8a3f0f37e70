/// <summary>
/// The values of AppConfig that its callers name; the members are those its uses name, listed by name.
/// </summary>
internal enum AppConfig
{
    Enabled,
    Licensed,
}
