/*
 * Implements IColorNames by returning fixed entries from StringTable for each name slot,
 * formatting two enum values as invariant-culture integers, and reading three byte blobs from
 * embedded resources whose names also come from StringTable. Nothing is stored: each call looks
 * its entry up again.
 */
using System.Globalization;

[LabelAttribute]
internal sealed class ExportKeyNames : IColorNames
{
    public ExportKeyNames()
    {
    }

    /// <summary>
    /// Several slots share one entry: GetPrimaryName, GetName08, GetName11 and GetName19 return the
    /// same string, as do GetName06, GetName14 and GetName17, then GetName03, GetName12 and
    /// GetName18, and finally GetName15 and GetName16.
    /// </summary>
    public string GetPrimaryName()
    {
        return StringTable.GetString(1522928618);
    }

    public string GetSecondaryName()
    {
        return StringTable.GetString(1522883951);
    }

    public string GetName01()
    {
        return StringTable.GetString(1522730789);
    }

    public string GetName02()
    {
        return StringTable.GetString(1522730794);
    }

    public string GetName03()
    {
        return StringTable.GetString(1522932355);
    }

    public string GetName04()
    {
        return StringTable.GetString(1522883253);
    }

    public string GetName05()
    {
        return StringTable.GetString(1522730782);
    }

    public string GetName06()
    {
        return StringTable.GetString(1522677724);
    }

    public string GetName07()
    {
        return StringTable.GetString(1522730752);
    }

    public string GetName09()
    {
        return StringTable.GetString(1522730996);
    }

    public string GetName13()
    {
        return StringTable.GetString(1522731000);
    }

    public string GetName14()
    {
        return StringTable.GetString(1522677724);
    }

    public string GetName15()
    {
        return StringTable.GetString(1522730979);
    }

    public string GetName11()
    {
        return StringTable.GetString(1522928618);
    }

    public string GetName08()
    {
        return StringTable.GetString(1522928618);
    }

    public string GetName10()
    {
        return StringTable.GetString(1522730967);
    }

    public string GetName12()
    {
        return StringTable.GetString(1522932355);
    }

    public string GetName16()
    {
        return StringTable.GetString(1522730979);
    }

    public string GetName17()
    {
        return StringTable.GetString(1522677724);
    }

    public string GetName18()
    {
        return StringTable.GetString(1522932355);
    }

    public string GetName19()
    {
        return StringTable.GetString(1522928618);
    }

    public string GetName20()
    {
        return StringTable.GetString(1522730971);
    }

    public string GetName21()
    {
        return StringTable.GetString(1522730957);
    }

    /// <summary>
    /// Uses the enum's underlying integer, so a member with value 3 becomes "3" under any current
    /// culture. The invariant culture keeps the digits and minus sign fixed for callers that parse
    /// the result back.
    /// </summary>
    public string FormatKey(ParagraphProperty a)
    {
        return ((int)a).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Same integer formatting as FormatKey, applied to a bde value.
    /// </summary>
    public string FormatValue(bde a)
    {
        return ((int)a).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The resource name is looked up in StringTable on each call and handed to
    /// EmbeddedResources.ReadAllBytes; GetBlob02 and GetBlob03 work the same way with other ids.
    /// </summary>
    public byte[] GetBlob01()
    {
        return EmbeddedResources.ReadAllBytes(StringTable.GetString(1522730935));
    }

    public byte[] GetBlob02()
    {
        return EmbeddedResources.ReadAllBytes(StringTable.GetString(1522730909));
    }

    public byte[] GetBlob03()
    {
        return EmbeddedResources.ReadAllBytes(StringTable.GetString(1522730599));
    }
}
