[TagAttribute]
internal sealed partial class StringDictionaryEntry : NamedValueTable
{
    public StringDictionaryEntry()
    {
        var name = StringDecoder.DecodeString(312962915);
        this.SetStyleRef(ObjectType.ACDBDICTIONARYWDFLT);
        this.stringValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, name);
    }

    /// <summary>
    /// Gets the string value.
    /// </summary>
    /// <returns>The string value.</returns>
    public string GetStringValue()
    {
        return this.stringValue.Value;
    }

    /// <summary>
    /// Sets the string value.
    /// </summary>
    /// <param name="value">The string value.</param>
    public void SetStringValue(string value)
    {
        this.stringValue.Value = value;
    }

    internal override void Export(RecordVisitor exporter)
    {
        exporter.VisitRecord86(this);
    }
}
