/*
 * A sealed settings type that only forwards its two constructors to SettingsBase.
 */
using System.Xml.Serialization;

internal sealed class BasicSettings : SettingsBase
{
    public BasicSettings(ReadableSource source) : base (source)
    {
    }

    public BasicSettings()
    {
    }
}
