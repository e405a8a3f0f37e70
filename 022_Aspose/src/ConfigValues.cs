/// <summary>
/// Non-instantiable holder of static key names and a major and minor version number; the tertiary
/// key name is the same string as the secondary one.
/// </summary>
[ConstantsMarker]
internal sealed class ConfigValues
{
    private ConfigValues()
    {
    }
    public static readonly string primaryKeyName = "PSDBigEndian";
    public static readonly string secondaryKeyName = "PSLittleEndian";
    public static readonly string tertiaryKeyName = secondaryKeyName;
    public static readonly int majorVersion = 26;
    public static readonly int minorVersion = 11;
}
