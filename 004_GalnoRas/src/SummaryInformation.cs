/*
 * Holds five text properties of a summary record: title, subject, author, keywords and comments.
 * ReadFields fills them from a binary stream. The setters are private, so the values can only come
 * from deserialization, and ClassId returns a fixed identifier.
 */
using System;

internal sealed class SummaryInformation : SerializableBase
{
    private string title;

    private string subject;

    private string author;

    private string keywords;

    private string comments;

    public static readonly Guid ClassIdValue = new Guid("75B22633-668E-11CF-A6D9-00AA0062CE6C");

    [System.Runtime.CompilerServices.SpecialName]
    public override Guid ClassId()
    {
        return SummaryInformation.ClassIdValue;
    }

    public string Title()
    {
        return this.title;
    }

    private void SetTitle(string value)
    {
        this.title = value;
    }

    public string Subject()
    {
        return this.subject;
    }

    private void SetSubject(string value)
    {
        this.subject = value;
    }

    public string Author()
    {
        return this.author;
    }

    private void SetAuthor(string value)
    {
        this.author = value;
    }

    public string Keywords()
    {
        return this.keywords;
    }

    private void SetKeywords(string value)
    {
        this.keywords = value;
    }

    public string Comments()
    {
        return this.comments;
    }

    private void SetComments(string value)
    {
        this.comments = value;
    }

    /// <summary>
    /// The layout places five 16-bit lengths first and the five payloads after them, both in the
    /// same field order. Swapping any two reads would assign text to the wrong field.
    /// </summary>
    protected override void ReadFields(BinaryStreamReader reader)
    {
        ushort titleLength = reader.ReadUInt16();
        ushort subjectLength = reader.ReadUInt16();
        ushort authorLength = reader.ReadUInt16();
        ushort keywordsLength = reader.ReadUInt16();
        ushort commentsLength = reader.ReadUInt16();
        // Each length is widened to uint for ReadBytes. A length of 0 reads no bytes for that
        // field.
        this.SetTitle(reader.ReadBytes((uint)titleLength));
        this.SetSubject(reader.ReadBytes((uint)subjectLength));
        this.SetAuthor(reader.ReadBytes((uint)authorLength));
        this.SetKeywords(reader.ReadBytes((uint)keywordsLength));
        this.SetComments(reader.ReadBytes((uint)commentsLength));
    }
}
