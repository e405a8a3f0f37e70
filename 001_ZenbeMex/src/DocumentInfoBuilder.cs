/// <summary>
/// Collects property values by numeric id, converting most of them to text. WriteTo then writes
/// them as one element, with a child element for each DimensionSet when versions were supplied.
/// </summary>
internal sealed class DocumentInfoBuilder
{
    internal DocumentInfoBuilder(ITextSource source, ElementWriter3 elementWriter)
    {
        writer = elementWriter;
        textSource = source;
    }

    /// <summary>
    /// Every call adds to propertyCount except ids 1280 and 1343, which undo their increment. Ids
    /// outside the switch are counted but stored nowhere. So SetProperty(1280, x) alone leaves the
    /// count at 0 and WriteTo writes nothing, while a single unknown id makes it write an element
    /// of null values. A repeated id counts again, and its later value replaces the earlier one.
    /// </summary>
    internal void SetProperty(int id, object value)
    {
        propertyCount++;
        switch (id)
        {
            case 1280:
                description = EnumTextMapper2.ToText((CykKind)value);
                propertyCount--;
                break;
            case 1281:
                // For this id and the next three, the value must be a boxed int, or the cast
                // throws InvalidCastException.
                majorVersion = NumberFormatter3.Format((int)value);
                break;
            case 1285:
                minorVersion = NumberFormatter3.Format((int)value);
                break;
            case 1286:
                buildDate = NumberFormatter3.Format((int)value);
                break;
            case 1287:
                compilationCounter = NumberFormatter3.Format((int)value);
                break;
            case 1288:
                options = ValueConverter8.JoinIntList((int[])value);
                break;
            case 1284:
                versions = (DimensionSet[])value;
                break;
            case 1340:
                groupName = UnitFormatter.FormatNullableBool(value);
                break;
            case 1341:
                packageName = UnitFormatter.FormatNullableBool(value);
                break;
            case 1343:
                propertyCount--;
                break;
        }
    }

    /// <summary>
    /// Writes nothing unless propertyCount is positive. Values that were never set are passed to
    /// WriteValue as null.
    /// </summary>
    internal void WriteTo()
    {
        if (this.propertyCount > 0)
        {
            this.writer.StartElement(StringTable2.Lookup(-2076666753));
            this.writer.WriteValue(StringTable2.Lookup(-2076667005), StringTable2.Lookup(-2076393688));
            this.writer.WriteValue(StringTable2.Lookup(-2076666515), this.majorVersion);
            this.writer.WriteValue(StringTable2.Lookup(-2076625801), this.minorVersion);
            this.writer.WriteValue(StringTable2.Lookup(-2076625817), this.buildDate);
            this.writer.WriteValue(StringTable2.Lookup(-2076666466), this.compilationCounter);
            this.writer.WriteValue(StringTable2.Lookup(-2076666484), this.options);
            this.writer.WriteValue(StringTable2.Lookup(-2076666442), this.groupName);
            this.writer.WriteValue(StringTable2.Lookup(-2076666459), this.packageName);
            // The version list is written only when it is non-null and non-empty. Each entry gets
            // its own element, with Width, Height and Depth encoded by the text source. Every
            // StartElement is closed by a matching EndElement.
            if (this.versions != null && this.versions.Length != 0)
            {
                this.writer.StartElement(StringTable2.Lookup(-2076666769));
                this.writer.WriteValue(StringTable2.Lookup(-2076667005), StringTable2.Lookup(-2076393688));
                foreach (DimensionSet version in this.versions)
                {
                    this.writer.StartElement(StringTable2.Lookup(-2076666735));
                    this.writer.WriteValue(StringTable2.Lookup(-2076667005), StringTable2.Lookup(-2076393688));
                    this.writer.WriteValue(StringTable2.Lookup(-2076666843), this.textSource.EncodeText(version.Width));
                    this.writer.WriteValue(StringTable2.Lookup(-2076666799), this.textSource.EncodeText(version.Height));
                    this.writer.WriteValue(StringTable2.Lookup(-2076666804), this.textSource.EncodeText(version.Depth));
                    this.writer.EndElement();
                }
                this.writer.EndElement();
            }
            this.writer.EndElement();
        }
    }

    /// <summary>
    /// Available even when WriteTo writes nothing, because id 1280 does not count toward
    /// propertyCount.
    /// </summary>
    internal string GetDescription()
    {
        return this.description;
    }

    private readonly ElementWriter3 writer;
    private readonly ITextSource textSource;
    private string description;
    private int propertyCount;
    private string majorVersion;
    private string minorVersion;
    private string buildDate;
    private string compilationCounter;
    private string options;
    private string groupName;
    private string packageName;
    private DimensionSet[] versions;
}
