[Tag]
internal sealed partial class DocumentSettings3
{
    /// <summary>
    /// Each backing property comes from the column factory for its group code and is cast to the
    /// matching property type. These four codes are the ones ApplyAttributes recognizes.
    /// </summary>
    public DocumentSettings3()
    {
        this.titleProperty =
            (StringProperty)
            ColumnFactory.CreateColumn(CadGroupCode.Cad330);
        this.countProperty =
            (ShortProperty)
            ColumnFactory.CreateColumn(CadGroupCode.Cad177);
        this.ratioProperty = (DoubleProperty)
                             ColumnFactory.CreateColumn(CadGroupCode.Cad044);
        this.authorProperty =
            (StringProperty)
            ColumnFactory.CreateColumn(CadGroupCode.Cad302);
    }

    public string GetTitle()
    {
        return this.titleProperty.Value;
    }

    public void SetTitle(string value)
    {
        this.titleProperty.Value = value;
    }

    public short GetCount()
    {
        return this.countProperty.Value;
    }

    public void SetCount(short value)
    {
        this.countProperty.Value = value;
    }

    public string GetAuthor()
    {
        return this.authorProperty.Value;
    }

    public void SetAuthor(string value)
    {
        this.authorProperty.Value = value;
    }

    public double GetRatio()
    {
        return this.ratioProperty.Value;
    }

    public void SetRatio(double value)
    {
        this.ratioProperty.Value = value;
    }

    /// <summary>
    /// Consumes a run of attributes in the fixed order 330, 177, 044, 302. Each match loads that
    /// property and fetches the next attribute from source, and the first attribute that fits no
    /// later check is returned for the caller to handle. Each code loads at most once per call, and
    /// an earlier code after a later one ends the run: for 177 then 330, 177 loads and 330 comes
    /// back unconsumed.
    /// </summary>
    internal CadAttribute ApplyAttributes(CadAttribute attribute,
                                          IPaintSource source)
    {
        if (attribute.Attribute ==
            CadGroupCode.Cad330) {
            this.titleProperty.Load(attribute);
            attribute = source.GetFirstColor();
        }
        if (attribute.Attribute ==
            CadGroupCode.Cad177) {
            this.countProperty.Load(attribute);
            attribute = source.GetFirstColor();
        }
        if (attribute.Attribute ==
            CadGroupCode.Cad044) {
            this.ratioProperty.Load(attribute);
            attribute = source.GetFirstColor();
        }
        if (attribute.Attribute ==
            CadGroupCode.Cad302) {
            this.authorProperty.Load(attribute);
            attribute = source.GetFirstColor();
        }
        return attribute;
    }
}
