/// <summary>
/// Supplies the IColorNames strings and binary resources by looking each one up in StringTable by
/// numeric key. FormatKey and FormatValue simply return the argument's ToString.
/// </summary>
[Label]
internal sealed class KeywordProvider : IColorNames
{
    public string GetPrimaryName()
    {
        return StringTable.GetString(1522731648);
    }

    public string GetSecondaryName()
    {
        return StringTable.GetString(1522730360);
    }

    public string GetName01()
    {
        return StringTable.GetString(1522730330);
    }

    public string GetName02()
    {
        return StringTable.GetString(1522730296);
    }

    public string GetName03()
    {
        return StringTable.GetString(1522730249);
    }

    public string GetName04()
    {
        return StringTable.GetString(1522730494);
    }

    public string GetName05()
    {
        return StringTable.GetString(1522730474);
    }

    public string GetName06()
    {
        return StringTable.GetString(1522730435);
    }

    public string GetName07()
    {
        return StringTable.GetString(1522730418);
    }

    /// <summary>
    /// GetName08 and GetName11 use the same key, so they return the same text.
    /// </summary>
    public string GetName08()
    {
        return StringTable.GetString(1522730384);
    }

    public string GetName09()
    {
        return StringTable.GetString(1522730375);
    }

    public string GetName10()
    {
        return StringTable.GetString(1522730081);
    }

    public string GetName11()
    {
        return StringTable.GetString(1522730384);
    }

    /// <summary>
    /// GetName12 and GetName13 share one key, and GetName14 to GetName16 share another.
    /// </summary>
    public string GetName12()
    {
        return StringTable.GetString(1522730051);
    }

    public string GetName13()
    {
        return StringTable.GetString(1522730051);
    }

    public string GetName14()
    {
        return StringTable.GetString(1522730032);
    }

    public string GetName15()
    {
        return StringTable.GetString(1522730032);
    }

    public string GetName16()
    {
        return StringTable.GetString(1522730032);
    }

    public string GetName17()
    {
        return StringTable.GetString(1522730007);
    }

    public string GetName18()
    {
        return StringTable.GetString(1522729989);
    }

    public string GetName19()
    {
        return StringTable.GetString(1522729993);
    }

    public string GetName20()
    {
        return StringTable.GetString(1522730236);
    }

    public string GetName21()
    {
        return StringTable.GetString(1522730190);
    }

    public string FormatKey(ParagraphProperty property)
    {
        return property.ToString();
    }

    public string FormatValue(bde value)
    {
        return value.ToString();
    }

    /// <summary>
    /// Each blob is the full content of an embedded resource whose name comes from StringTable.
    /// </summary>
    public byte[] GetBlob01()
    {
        return EmbeddedResources.ReadAllBytes(StringTable.GetString(1522730116));
    }

    public byte[] GetBlob02()
    {
        return EmbeddedResources.ReadAllBytes(StringTable.GetString(1522730852));
    }

    public byte[] GetBlob03()
    {
        return EmbeddedResources.ReadAllBytes(StringTable.GetString(1522730816));
    }
}
