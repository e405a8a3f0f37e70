[Tag]
internal sealed partial class TagParser
{
    /// <summary>
    /// Binds each property to its group code. Only the value tag gets a default text, and only the
    /// payload gets an initial byte array.
    /// </summary>
    public TagParser()
    {
        this.classTag = new StringProperty(CadGroupCode.Cad006);
        this.valueTag = new StringProperty(CadGroupCode.Cad007);
        this.rootTag = new StringProperty(CadGroupCode.Cad001);
        // The value tag keeps this default unless some other code changes it. ParseAttributes
        // steps over a Cad007 attribute without reading it, and the class has a getter but no
        // setter for this tag.
        this.valueTag.Value = StringDecoder.DecodeString(312965119);
        this.nameList = new IntProperty(CadGroupCode.Cad093);
        this.keyList = new IntProperty(CadGroupCode.Cad094);
        this.countList = new IntProperty(CadGroupCode.Cad090);
        this.flagList = new IntProperty(CadGroupCode.Cad091);
        this.nestedRecord = new DoubleProperty(CadGroupCode.Cad140);
        this.sizeTag = new StringProperty(CadGroupCode.Cad330);
        this.titleTag = new StringProperty(CadGroupCode.Cad300);
        this.labelTag = new StringProperty(CadGroupCode.Cad302);
        this.noteTag = new StringProperty(CadGroupCode.Cad304);
        this.itemList = new IntProperty(CadGroupCode.Cad092);
        this.payload = new BinaryAttribute(CadGroupCode.Cad310);
        // Starts the payload as an empty array, so the first Cad310 attribute is combined with a
        // non-null buffer.
        this.payload.Data = new byte[0];
    }

    public StringProperty GetRootTag()
    {
        return this.rootTag;
    }

    public void SetRootTag(StringProperty value)
    {
        this.rootTag = value;
    }

    public StringProperty GetTitleTag()
    {
        return this.titleTag;
    }

    public void SetTitleTag(StringProperty value)
    {
        this.titleTag = value;
    }

    public StringProperty GetLabelTag()
    {
        return this.labelTag;
    }

    public void SetLabelTag(StringProperty value)
    {
        this.labelTag = value;
    }

    public StringProperty GetNoteTag()
    {
        return this.noteTag;
    }

    public void SetNoteTag(StringProperty value)
    {
        this.noteTag = value;
    }

    public StringProperty GetValueTag()
    {
        return this.valueTag;
    }

    public BinaryAttribute GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(BinaryAttribute value)
    {
        this.payload = value;
    }

    public IntProperty GetItemList()
    {
        return this.itemList;
    }

    public void SetItemList(IntProperty value)
    {
        this.itemList = value;
    }

    public StringProperty GetSizeTag()
    {
        return this.sizeTag;
    }

    public void SetSizeTag(StringProperty value)
    {
        this.sizeTag = value;
    }

    public DoubleProperty GetNestedRecord()
    {
        return this.nestedRecord;
    }

    public void SetNestedRecord(DoubleProperty value)
    {
        this.nestedRecord = value;
    }

    public IntProperty GetFlagList()
    {
        return this.flagList;
    }

    public void SetFlagList(IntProperty value)
    {
        this.flagList = value;
    }

    public IntProperty GetCountList()
    {
        return this.countList;
    }

    public void SetCountList(IntProperty value)
    {
        this.countList = value;
    }

    public IntProperty GetNameList()
    {
        return this.nameList;
    }

    public void SetNameList(IntProperty value)
    {
        this.nameList = value;
    }

    public IntProperty GetKeyList()
    {
        return this.keyList;
    }

    public void SetKeyList(IntProperty value)
    {
        this.keyList = value;
    }

    public StringProperty GetClassTag()
    {
        return this.classTag;
    }

    public void SetClassTag(StringProperty value)
    {
        this.classTag = value;
    }

    /// <summary>
    /// Consumes a run of attributes in one fixed order. Each test compares the current attribute's
    /// group code with one code; on a match it stores the value and fetches the next attribute from
    /// the source. Each code is taken at most once per call, and the attribute left after the last
    /// test is returned unread for the caller to handle. For example, a stream of Cad090 then
    /// Cad093 reads Cad090, but Cad093 arrives after its own test has already run and is handed
    /// back.
    /// </summary>
    internal CadAttribute ParseAttributes(CadAttribute attribute, IPaintSource source)
    {
        if (attribute.Attribute == CadGroupCode.Cad006)
        {
            // The class tag is read and the source is advanced. The same read-then-advance step
            // repeats for each code below.
            this.classTag.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad007)
        {
            // A Cad007 attribute is stepped over without being stored, so the value tag keeps its
            // constructor default.
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad093)
        {
            this.nameList.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad090)
        {
            this.countList.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad001)
        {
            this.rootTag.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad091)
        {
            this.flagList.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        // The nested record is read as a double from a Cad140 attribute, between the flag list and
        // the size tag in the expected order.
        if (attribute.Attribute == CadGroupCode.Cad140)
        {
            this.nestedRecord.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad330)
        {
            this.sizeTag.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad092)
        {
            this.itemList.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad310)
        {
            // A new NullVisitor is made on each call. It receives the current payload bytes
            // together with this attribute, and the array it returns replaces Data.
            NullVisitor visitor = new NullVisitor();
            this.payload.Data = visitor.AppendHexBytes(this.payload.Data, attribute);
            attribute = source.GetFirstColor();
        }

        // The key list is checked only after the payload. A Cad094 that arrives before Cad310 or
        // any earlier-tested code passes this test unread only if every code between them is
        // absent.
        if (attribute.Attribute == CadGroupCode.Cad094)
        {
            this.keyList.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad300)
        {
            this.titleTag.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad302)
        {
            this.labelTag.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        // The note tag is the last code tested. Any attribute fetched after it is returned without
        // another check.
        if (attribute.Attribute == CadGroupCode.Cad304)
        {
            this.noteTag.ReadValue(attribute);
            attribute = source.GetFirstColor();
        }

        // The attribute returned here was not consumed. It is either the first one that matched no
        // remaining test or the one fetched after the last match.
        return attribute;
    }
}
