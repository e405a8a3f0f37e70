/// <summary>
/// Holds descriptive metadata for a document as string fields plus a modification date, exposed
/// through get/set pairs that do no validation. WriteDescription then drives an IndexTableWriter
/// through a fixed sequence. It sets the writer's encryptor, writes an entry for this block and
/// opens a block. It then emits each field in a set order, closes the block and writes a footer.
/// </summary>
internal sealed class DocumentProperties2 : ContentBlock
{
    string author;
    string description;
    string name;
    string keywords;
    string software;
    string company;
    string copyright;
    string version;
    /// <summary>
    /// Starts at DateTime.MinValue, so a block whose date was never set still writes a defined
    /// value.
    /// </summary>
    System.DateTime modifiedDate = System.DateTime.MinValue;
    public DocumentProperties2(RenderContext3 context) : base(context) { }
    public string GetAuthor()
    {
        return this.author;
    }
    public void SetAuthor(string value)
    {
        this.author = value;
    }
    public string GetDescription()
    {
        return this.description;
    }
    public void SetDescription(string value)
    {
        this.description = value;
    }
    public string GetName()
    {
        return this.name;
    }
    public void SetName(string value)
    {
        this.name = value;
    }
    public string GetKeywords()
    {
        return this.keywords;
    }
    public void SetKeywords(string value)
    {
        this.keywords = value;
    }
    public string GetSoftware()
    {
        return this.software;
    }
    public void SetSoftware(string value)
    {
        this.software = value;
    }
    public string GetCompany()
    {
        return this.company;
    }
    public void SetCompany(string value)
    {
        this.company = value;
    }
    public string GetCopyright()
    {
        return this.copyright;
    }
    public void SetCopyright(string value)
    {
        this.copyright = value;
    }
    public System.DateTime GetModifiedDate()
    {
        return this.modifiedDate;
    }
    public void SetModifiedDate(System.DateTime value)
    {
        this.modifiedDate = value;
    }
    public string GetVersion()
    {
        return this.version;
    }
    public void SetVersion(string value)
    {
        this.version = value;
    }
    public override void WriteDescription(IndexTableWriter writer)
    {
        // The encryptor comes from ayyk() and is set ahead of every write call below.
        writer.SetEncryptor(this.ayyk());
        writer.WriteEntry(this);
        writer.WriteBeginBlock();
        // PadRight widens the name to at least 30 characters and leaves longer names unchanged, so
        // "abc" becomes "abc" plus 27 spaces. A null name throws NullReferenceException here,
        // because nothing above checks it.
        writer.WriteEntry(StringTable.GetString(1522551880), this.name.PadRight(30));
        // Version, author and description go through format strings from StringTable before
        // writing; String.Format turns a null field into an empty string.
        writer.WriteEntry(StringTable.GetString(1522553350), string.Format(StringTable.GetString(1522543652), this.version));
        writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522555147));
        writer.WriteEntry(StringTable.GetString(1522555341), string.Format(StringTable.GetString(1522540962), this.author));
        writer.WriteEntry(StringTable.GetString(1522551867), string.Format(StringTable.GetString(1522540962), this.description));
        // These four fields go through WriteNameValue rather than WriteEntry and are passed
        // unformatted, nulls included.
        writer.WriteNameValue(StringTable.GetString(1522551850), this.keywords);
        writer.WriteNameValue(StringTable.GetString(1522551815), this.software);
        writer.WriteNameValue(StringTable.GetString(1522552055), this.company);
        writer.WriteNameValue(StringTable.GetString(1522552037), this.copyright);
        writer.WriteEntry(StringTable.GetString(1522552041), this.modifiedDate);
        // Closes the block opened by WriteBeginBlock; the footer is written only after it.
        writer.WriteEndBlock();
        writer.WriteFooter();
    }
}
