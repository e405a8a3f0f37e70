/// <summary>
/// Holds one name and value pair read from a JSON object and classifies it as a HeaderKind.
/// ReadFrom reads property names until ReadString returns null, storing the name property after
/// JsonReader.UnescapeJson and the value property as read; a later duplicate overwrites an earlier
/// one. On any other property it calls ResetToValueStart and returns at once, leaving that property
/// for the caller. ClassifyHeader returns Unknown for a null name and otherwise tests in fixed
/// order, first match winning: case-insensitive name prefixes, a value compared ordinally ignoring
/// case, one prefix that also needs a case-sensitive value match, and one whole-name match.
/// </summary>
internal sealed class HeaderLine
{
    private string name;
    private string value;
    public HeaderLine()
    {
    }
    internal static HeaderLine ReadFrom(JsonReader reader)
    {
        HeaderLine header = new HeaderLine();
        for (string property = reader.ReadString(); property != null; property = reader.ReadString())
        {
            if (property == StringTable.cgza(1247173076))
            {
                header.SetName(JsonReader.UnescapeJson(reader.ReadStringProperty()));
            }
            else if (property == StringTable.cgza(1247136171))
            {
                header.SetValue(reader.ReadStringProperty());
            }
            else
            {
                reader.ResetToValueStart();
                return header;
            }
        }
        return header;
    }
    internal HeaderKind ClassifyHeader()
    {
        if (GetName() != null)
        {
            if (GetName().StartsWith(StringTable.cgza(1247173062), System.StringComparison.InvariantCultureIgnoreCase))
            {
                return HeaderKind.Word97To2003;
            }
            else if (string.Equals(GetValue(), StringTable.cgza(1247173036), System.StringComparison.OrdinalIgnoreCase))
            {
                return HeaderKind.Visio2000;
            }
            else if (GetName().StartsWith(StringTable.cgza(1247173013), System.StringComparison.InvariantCultureIgnoreCase))
            {
                return HeaderKind.VmlDrawingObject;
            }
            else if (GetName().StartsWith(StringTable.cgza(1247172988), System.StringComparison.InvariantCultureIgnoreCase) && GetValue() == StringTable.cgza(1247172975))
            {
                return HeaderKind.WordPackage;
            }
            else if (GetName().StartsWith(StringTable.cgza(1247172945), System.StringComparison.InvariantCultureIgnoreCase))
            {
                return HeaderKind.Excel97To2003;
            }
            else if (GetName().Equals(StringTable.cgza(1247172921), System.StringComparison.OrdinalIgnoreCase))
            {
                return HeaderKind.XpsDocument;
            }
        }
        return HeaderKind.Unknown;
    }
    internal string GetName()
    {
        return this.name;
    }
    private void SetName(string newName)
    {
        this.name = newName;
    }
    internal string GetValue()
    {
        return this.value;
    }
    private void SetValue(string newValue)
    {
        this.value = newValue;
    }
}
