/// <summary>
/// Holds option values built either from a dictionary or from a packet string. The string is
/// encoded to bytes, parsed by PathAccessor into a dictionary, and each entry is stored through
/// SetValue. The string itself is also kept, so that GetBytes returns its encoded bytes unchanged
/// for any section index instead of the base serialization.
/// </summary>
internal sealed class EffectSettings : OptionsContainer
{
    private bool _loadFromString;
    private string _xmpString;

    /// <param name="source">Packet source</param>
    public EffectSettings(System.Collections.Generic.Dictionary<string, object> source)
        : base(source)
    {
        _loadFromString = false;
    }

    /// <param name="packet">Packet text</param>
    public EffectSettings(string packet)
    {
        _loadFromString = true;

        _xmpString = packet;

        var loadedData = new ByteStreamReader(
                        EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109618050)).GetBytes(_xmpString));

        var stream = new PathAccessor(loadedData);

        var loader = (System.Collections.Generic.Dictionary<string, object>)stream.ReadValue();

        foreach (var df in loader)
        {
            SetValue(df.Key, df.Value);
        }
    }
    
    /// <param name="sectionIndex">Section index</param>
    public override byte[] GetBytes(int sectionIndex)
    {
        if (_loadFromString)
        {
            return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109618050)).GetBytes(_xmpString);
        }
        else
        {
            return base.GetBytes(sectionIndex);
        }
    }
}
