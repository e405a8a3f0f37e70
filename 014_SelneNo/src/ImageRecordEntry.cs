/*
 * Holds the descriptive fields of an image record and serializes them through an IndexWriter.
 * Callers fill the fields through the Set methods before calling Write. Write emits the handle,
 * the entry, a property block and a footer in that order.
 */
using System;

internal sealed class ImageRecordEntry : ContentNodeBase
{
    private string fileName;
    private string filePath;
    private string format;
    private string model;
    private string version;
    private string externalFormat;
    private string fileType;
    private string description;
    /// <summary>
    /// DateTime.MinValue marks a date that has not been set, and it is written as-is when
    /// SetDateCreated is never called.
    /// </summary>
    private DateTime dateCreated = DateTime.MinValue;

    public ImageRecordEntry(RenderContext2 context) : base(context)
    {
    }

    public string GetFileName()
    {
        return this.fileName;
    }
    public void SetFileName(string value)
    {
        this.fileName = value;
    }
    public string GetFilePath()
    {
        return this.filePath;
    }
    public void SetFilePath(string value)
    {
        this.filePath = value;
    }
    public string GetFormat()
    {
        return this.format;
    }
    public void SetFormat(string value)
    {
        this.format = value;
    }
    public string GetModel()
    {
        return this.model;
    }
    public void SetModel(string value)
    {
        this.model = value;
    }
    public string GetVersion()
    {
        return this.version;
    }
    public void SetVersion(string value)
    {
        this.version = value;
    }
    public string GetExternalFormat()
    {
        return this.externalFormat;
    }
    public void SetExternalFormat(string value)
    {
        this.externalFormat = value;
    }
    public string GetFileType()
    {
        return this.fileType;
    }
    public void SetFileType(string value)
    {
        this.fileType = value;
    }
    public DateTime GetDateCreated()
    {
        return this.dateCreated;
    }
    public void SetDateCreated(DateTime value)
    {
        this.dateCreated = value;
    }
    public string GetDescription()
    {
        return this.description;
    }
    public void SetDescription(string value)
    {
        this.description = value;
    }

    /// <summary>
    /// The order handle, entry, begin, properties, end, footer is the order in which the writer
    /// receives the record. format must be set before this call, because PadRight on a null string
    /// throws NullReferenceException.
    /// </summary>
    public override void Write(IndexWriter writer)
    {
        writer.WriteHandle(GetHandle());
        writer.WriteEntry(this);
        writer.BeginProperties();
        // Pads format with spaces on the right to at least 30 characters, so a 4-character value
        // gains 26 spaces, while longer values are kept whole.
        writer.WriteProperty(StringDecoder.DecodeString(312806299), this.format.PadRight(30));
        // string.Format accepts a null description and formats it as an empty string.
        writer.WriteProperty(StringDecoder.DecodeString(312805866),
            string.Format(StringDecoder.DecodeString(312830877), this.description));
        writer.WriteProperty(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312835297));
        writer.WriteProperty(StringDecoder.DecodeString(312835239),
            string.Format(StringDecoder.DecodeString(312833094), this.fileName));
        writer.WriteProperty(StringDecoder.DecodeString(312806312),
            string.Format(StringDecoder.DecodeString(312833094), this.filePath));
        // model, version, externalFormat and fileType go through WriteTextProperty, whereas the
        // fields above pass through string.Format first.
        writer.WriteTextProperty(StringDecoder.DecodeString(312806329), this.model);
        writer.WriteTextProperty(StringDecoder.DecodeString(312806212), this.version);
        writer.WriteTextProperty(StringDecoder.DecodeString(312806228), this.externalFormat);
        writer.WriteTextProperty(StringDecoder.DecodeString(312806246), this.fileType);
        writer.WriteProperty(StringDecoder.DecodeString(312806266), this.dateCreated);
        writer.EndProperties();
        writer.WriteFooter();
    }
}
