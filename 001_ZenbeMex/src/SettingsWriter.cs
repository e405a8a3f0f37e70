/// <summary>
/// Gathers up to twelve settings by numeric key and writes them as a single element with
/// attributes. ApplyProperty stores each value and counts every call, so the calls must come before
/// WriteOutput. If anything was applied, WriteOutput emits all twelve attributes and flags in a
/// fixed order. Settings that were never applied keep their defaults: null strings and false flags.
/// </summary>
internal sealed class SettingsWriter
{
    private readonly ElementWriter4 writer;
    private string text1927;
    private bool flag1981;
    private string text1921;
    private string text1922;
    private bool flag1980;
    private string text1926;
    private string text1928;
    private string text1923;
    private string text1924;
    private string text1925;
    private bool flag1983;
    private bool flag1982;
    private int propertyCount;
    internal SettingsWriter(ElementWriter4 wt)
    {
        writer = wt;
    }
    internal void ApplyProperty(int key, object value)
    {
        // The count goes up before the switch, so unknown keys and repeated keys still count. For
        // repeats, the last value is the one kept.
        propertyCount++;
        switch (key)
        {
            case 1927:
                // A value of the wrong type throws InvalidCastException. A null value for a flag
                // key throws when it is unboxed.
                text1927 = (string)value;
                break;
            case 1981:
                flag1981 = (bool)value;
                break;
            case 1921:
                text1921 = (string)value;
                break;
            case 1983:
                flag1983 = (bool)value;
                break;
            case 1922:
                text1922 = (string)value;
                break;
            case 1980:
                flag1980 = (bool)value;
                break;
            case 1926:
                text1926 = (string)value;
                break;
            case 1928:
                text1928 = (string)value;
                break;
            case 1923:
                text1923 = (string)value;
                break;
            case 1924:
                text1924 = (string)value;
                break;
            case 1925:
                text1925 = (string)value;
                break;
            case 1982:
                flag1982 = (bool)value;
                break;
        }
    }

    internal void WriteOutput()
    {
        // With no calls to ApplyProperty, nothing at all is written.
        if (propertyCount > 0)
        {
            // Serialize observed settings
            writer.WriteStartElement(StringTable.GetString(1247382024));
            // The write order does not follow the key order. For example, flag1982 is written
            // before text1928.
            writer.WriteAttribute(StringTable.GetString(1247382002), this.text1927);
            writer.WriteFlag(StringTable.GetString(1247384067), this.flag1981);
            writer.WriteAttribute(StringTable.GetString(1247139446), this.text1921);
            writer.WriteFlag(StringTable.GetString(1247384055), this.flag1983);
            writer.WriteAttribute(StringTable.GetString(1247384003), this.text1922);
            writer.WriteFlag(StringTable.GetString(1247383998), this.flag1980);
            writer.WriteAttribute(StringTable.GetString(1247381986), this.text1926);
            writer.WriteFlag(StringTable.GetString(1247383945), this.flag1982);
            writer.WriteAttribute(StringTable.GetString(1247381966), this.text1928);
            writer.WriteAttribute(StringTable.GetString(1247381939), this.text1923);
            writer.WriteAttribute(StringTable.GetString(1247381915), this.text1924);
            writer.WriteAttribute(StringTable.GetString(1247381890), this.text1925);
            writer.WriteEndElement();
        }
    }
}
