/*
 * Stores descriptive text fields and a creation time for one record and writes them through an
 * OffsetTableWriter. Serialize fixes the whole output sequence: cipher, record header, open
 * marker, the entries in a set order, close marker, then footer. Only the setters change the
 * fields, and nothing here checks their values.
 */
using System;

internal sealed class ReportRecord : ContextualItem
{
    private string title;
    private string author;
    private string name;
    private string summary;
    private string notes;
    private string region;
    private string code;
    /// <summary>
    /// Starts at DateTime.MinValue, which Serialize writes unchanged if SetCreated is never called.
    /// </summary>
    private DateTime created = DateTime.MinValue;
    private string label;

    public ReportRecord(ConversionContext context) : base(context)
    {
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    public string GetAuthor()
    {
        return this.author;
    }

    public void SetAuthor(string value)
    {
        this.author = value;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public string GetSummary()
    {
        return this.summary;
    }

    public void SetSummary(string value)
    {
        this.summary = value;
    }

    public string GetNotes()
    {
        return this.notes;
    }

    public void SetNotes(string value)
    {
        this.notes = value;
    }

    public string GetRegion()
    {
        return this.region;
    }

    public void SetRegion(string value)
    {
        this.region = value;
    }

    public string GetCode()
    {
        return this.code;
    }

    public void SetCode(string value)
    {
        this.code = value;
    }

    public DateTime GetCreated()
    {
        return this.created;
    }

    public void SetCreated(DateTime value)
    {
        this.created = value;
    }

    public string GetLabel6()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public override void Serialize(OffsetTableWriter cadStreamWriter)
    {
        // The cipher is set first, before the record header or any entry is written.
        cadStreamWriter.SetCipher(this.ResolveAccessor());

        cadStreamWriter.WriteRecord(this);

        cadStreamWriter.WriteOpenMarker();

        // PadRight(30) pads the name with trailing spaces to 30 characters, so "Main" becomes Main
        // plus 26 spaces, while a longer name is kept whole. A null name throws
        // NullReferenceException here, so SetName must be called before Serialize.
        cadStreamWriter.WriteEntry(ResourceStrings2.GetString(-922783527), this.name.PadRight(30));
        // Label, title and author pass through format strings, whereas summary, notes, region and
        // code go through WriteNamedHexString. The entry on the next line writes a fixed resource
        // value, not a field.
        cadStreamWriter.WriteEntry(ResourceStrings2.GetString(-922780046), string.Format(ResourceStrings2.GetString(-923405276), (object)this.label));
        cadStreamWriter.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922786917));
        cadStreamWriter.WriteEntry(ResourceStrings2.GetString(-922786991), string.Format(ResourceStrings2.GetString(-922784973), (object)this.title));
        cadStreamWriter.WriteEntry(ResourceStrings2.GetString(-922783576), string.Format(ResourceStrings2.GetString(-922784973), (object)this.author));
        cadStreamWriter.WriteNamedHexString(ResourceStrings2.GetString(-922783609), this.summary);
        cadStreamWriter.WriteNamedHexString(ResourceStrings2.GetString(-922783596), this.notes);
        cadStreamWriter.WriteNamedHexString(ResourceStrings2.GetString(-922783644), this.region);
        cadStreamWriter.WriteNamedHexString(ResourceStrings2.GetString(-922783626), this.code);
        cadStreamWriter.WriteEntry(ResourceStrings2.GetString(-922784834), this.created);

        // The close marker and footer come last and pair with the open marker and record header
        // written above.
        cadStreamWriter.WriteCloseMarker();

        cadStreamWriter.WriteFooter();
    }
}
