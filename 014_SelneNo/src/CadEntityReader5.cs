/*
 * Reads one block of optional CAD group entries from a page container into a fixed set of typed
 * fields, consuming entries only while they come in the expected order. ReadEntityValues takes the
 * current entry and checks it against each expected code in turn. After each match it pulls the
 * next entry from the container, so every step sees the entry left by the step before it. Code 330
 * entries may repeat and are collected in a list, and a code 2 entry hands control to a nested
 * dispatcher before reading resumes. The first entry that fits no remaining step goes back to the
 * caller.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
#pragma warning disable CS1591

[Label]
internal sealed class CadEntityReader5
{
    public CadEntityReader5()
    {
    }

    public CadEntityDispatcher GetSubEntityReader()
    {
        return subEntityReader;
    }

    public void SetSubEntityReader(CadEntityDispatcher value)
    {
        subEntityReader = value;
    }

    public CadStringEntry GetPrimaryTextAttribute()
    {
        return primaryTextAttribute;
    }

    public void SetPrimaryTextAttribute(CadStringEntry value)
    {
        primaryTextAttribute = value;
    }

    public CadInt32EntityProperty GetIntValue90Attribute()
    {
        return intValue90Attribute;
    }

    public void SetIntValue90Attribute(CadInt32EntityProperty value)
    {
        intValue90Attribute = value;
    }

    public CadInt32EntityProperty GetIntValue91Attribute()
    {
        return intValue91Attribute;
    }

    public void SetIntValue91Attribute(CadInt32EntityProperty value)
    {
        intValue91Attribute = value;
    }

    public CadInt32EntityProperty GetIntValue92Attribute()
    {
        return intValue92Attribute;
    }

    public void SetIntValue92Attribute(CadInt32EntityProperty value)
    {
        intValue92Attribute = value;
    }

    public System.Collections.Generic.List<CadStringEntry> GetExtraEntityValues()
    {
        return extraEntityValues;
    }

    public void SetExtraEntityValues(System.Collections.Generic.List<CadStringEntry> value)
    {
        extraEntityValues = value;
    }

    public CadStringEntry GetHandleAttribute()
    {
        return handleAttribute;
    }

    public void SetHandleAttribute(CadStringEntry value)
    {
        handleAttribute = value;
    }

    public CadStringEntry GetSecondaryTextAttribute()
    {
        return secondaryTextAttribute;
    }

    public void SetSecondaryTextAttribute(CadStringEntry value)
    {
        secondaryTextAttribute = value;
    }

    public CadInt32EntityProperty GetIntValue93Attribute()
    {
        return intValue93Attribute;
    }

    public void SetIntValue93Attribute(CadInt32EntityProperty value)
    {
        intValue93Attribute = value;
    }

    public CadStringEntry GetNestedGroupAttribute()
    {
        return nestedGroupAttribute;
    }

    public void SetNestedGroupAttribute(CadStringEntry value)
    {
        nestedGroupAttribute = value;
    }

    public CadStringEntry GetGroup3Attribute()
    {
        return group3Attribute;
    }

    public void SetGroup3Attribute(CadStringEntry value)
    {
        group3Attribute = value;
    }

    /// <summary>
    /// Walks a fixed sequence of optional codes: 1, 90, 91, 92, any number of 330, 331, 1 again,
    /// 93, 2, 3. A step whose code does not match the current entry is skipped without reading, so
    /// an entry out of this order ends consumption and is returned. For example, entries 1, 330,
    /// 330, 1, 3, 10 fill the primary text, two list items, the secondary text and group 3, and the
    /// code 10 entry is returned.
    /// </summary>
    internal CadEntityValue ReadEntityValues(CadEntityValue value, IPageContainer container)
    {
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad001)
        {
            primaryTextAttribute.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == CadEntityAttribute.Cad090)
        {
            intValue90Attribute.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == CadEntityAttribute.Cad091)
        {
            intValue91Attribute.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == CadEntityAttribute.Cad092)
        {
            intValue92Attribute.twa(value);
            value = container.GetHeader();
        }

        // Each repeated 330 entry gets its own new CadStringEntry. The list is only appended to
        // here and never cleared, so a second call on the same instance adds to the earlier
        // results.
        while (value.GetEntityAttribute() == CadEntityAttribute.Cad330)
        {
            CadStringEntry extraEntry = new CadStringEntry(CadEntityAttribute.Cad330);
            extraEntry.twa(value);
            extraEntityValues.Add(extraEntry);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == CadEntityAttribute.Cad331)
        {
            handleAttribute.twa(value);
            value = container.GetHeader();
        }

        // Code 1 is checked a second time after the 330 and 331 steps, so the field a code 1 entry
        // lands in depends only on its position: before code 90 it is the primary text, after the
        // handle it is the secondary text.
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad001)
        {
            secondaryTextAttribute.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == CadEntityAttribute.Cad093)
        {
            intValue93Attribute.twa(value);
            value = container.GetHeader();
        }

        // The nested dispatcher receives the entry that follows the code 2 entry and returns the
        // entry after whatever it consumed, and that entry then goes on to the code 3 check.
        if (value.GetEntityAttribute() == CadEntityAttribute.Cad002)
        {
            nestedGroupAttribute.twa(value);
            value = container.GetHeader();
            value = subEntityReader.RouteEntity(value, container);
        }

        if (value.GetEntityAttribute() == CadEntityAttribute.Cad003)
        {
            group3Attribute.twa(value);
            value = container.GetHeader();
        }

        return value;
    }

    /// <summary>
    /// Each field starts as an entry bound to the code it is read from. The setters replace these
    /// objects, so ReadEntityValues writes into whichever instance was set last.
    /// </summary>
    CadEntityDispatcher subEntityReader = new CadEntityDispatcher();

    CadStringEntry primaryTextAttribute = new CadStringEntry(CadEntityAttribute.Cad001);
    CadInt32EntityProperty intValue90Attribute = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
    CadInt32EntityProperty intValue91Attribute = new CadInt32EntityProperty(CadEntityAttribute.Cad091);
    CadInt32EntityProperty intValue92Attribute = new CadInt32EntityProperty(CadEntityAttribute.Cad092);
    System.Collections.Generic.List<CadStringEntry> extraEntityValues = new System.Collections.Generic.List<CadStringEntry>();
    CadStringEntry handleAttribute = new CadStringEntry(CadEntityAttribute.Cad331);
    CadStringEntry secondaryTextAttribute = new CadStringEntry(CadEntityAttribute.Cad001);
    CadInt32EntityProperty intValue93Attribute = new CadInt32EntityProperty(CadEntityAttribute.Cad093);
    CadStringEntry nestedGroupAttribute = new CadStringEntry(CadEntityAttribute.Cad002);
    CadStringEntry group3Attribute = new CadStringEntry(CadEntityAttribute.Cad003);
}
