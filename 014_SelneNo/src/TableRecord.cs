/*
 * Builds a record styled as ObjectType.DATATABLE. It has a short header, two int values and a
 * title registered as columns with group codes 70, 90, 91 and 1, plus five string-property lists
 * and a list of entries. The constructor starts every list empty, so no getter returns null unless
 * a setter was given null. Getters hand out the stored objects themselves, setters replace them
 * whole, and the visitor hook dispatches the record to VisitRecord53.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class TableRecord : EntityWithChildren
{
    private List<ElementTemplates> entries;

    public TableRecord() : base()
    {
        SetStyleRef(ObjectType.DATATABLE);
        // All four columns share one key string; only their group codes set them apart.
        header = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312964102));
        primaryValue = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312964102));
        secondaryValue = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312964102));
        title = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312964102));
        // Empty rather than null, so callers can add to the lists right away.
        links = new List<StringProperty>();
        children = new List<StringProperty>();
        items = new List<StringProperty>();
        groups = new List<StringProperty>();
        references = new List<StringProperty>();
        entries = new List<ElementTemplates>();
    }

    /// <summary>
    /// Returns the live list, so adding to it changes this record.
    /// </summary>
    public List<ElementTemplates> GetEntries()
    {
        return entries;
    }

    public void SetEntries(List<ElementTemplates> newEntries)
    {
        entries = newEntries;
    }

    public ShortProperty GetHeader()
    {
        return header;
    }

    /// <summary>
    /// Swaps the whole property object; to change only the stored value, set Value on the object
    /// from GetHeader.
    /// </summary>
    public void SetHeader(ShortProperty value)
    {
        header = value;
    }

    public IntProperty GetPrimaryValue()
    {
        return primaryValue;
    }

    public void SetPrimaryValue(IntProperty value)
    {
        primaryValue = value;
    }

    public IntProperty GetSecondaryValue()
    {
        return secondaryValue;
    }

    public void SetSecondaryValue(IntProperty value)
    {
        secondaryValue = value;
    }

    public StringProperty GetTitle()
    {
        return title;
    }

    public void SetTitle(StringProperty value)
    {
        title = value;
    }

    public List<StringProperty> GetLinks()
    {
        return links;
    }

    public void SetLinks(List<StringProperty> value)
    {
        links = value;
    }

    public List<StringProperty> GetChildren()
    {
        return children;
    }

    public void SetChildren(List<StringProperty> value)
    {
        children = value;
    }

    public List<StringProperty> GetItems()
    {
        return items;
    }

    public void SetItems(List<StringProperty> value)
    {
        items = value;
    }

    public List<StringProperty> GetGroups()
    {
        return groups;
    }

    public void SetGroups(List<StringProperty> value)
    {
        groups = value;
    }

    public List<StringProperty> GetReferences()
    {
        return references;
    }

    public void SetReferences(List<StringProperty> value)
    {
        references = value;
    }

    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord53(this);
    }
}
