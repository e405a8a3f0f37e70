/*
 * Holds a document's descriptive metadata (title, author, identifier, subject, creator and
 * creation time) as plain mutable fields and renders them as a block of text. No setter validates
 * its input, so any field may be null or hold its default value.
 */
using System;
using System.Text;

internal sealed class DocumentProperties2 : NodeBase4
{
    private string title;

    private string author;

    private Guid id;

    private string subject;

    private string creator;

    private DateTime created;

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetAuthor()
    {
        return author;
    }

    public void SetAuthor(string value)
    {
        author = value;
    }

    public Guid GetId()
    {
        return id;
    }

    public void SetId(Guid value)
    {
        id = value;
    }

    public string GetSubject()
    {
        return subject;
    }

    public void SetSubject(string value)
    {
        subject = value;
    }

    public string GetCreator()
    {
        return creator;
    }

    public void SetCreator(string value)
    {
        creator = value;
    }

    public DateTime GetCreated()
    {
        return created;
    }

    public void SetCreated(DateTime value)
    {
        created = value;
    }

    /// <summary>
    /// Every line uses the same resource format string, given a label, the value and a newline
    /// character, so the six lines always appear in this fixed order. A null string value is
    /// formatted as empty text.
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // The creation time is wrapped in FlexibleDateTime, so that type's formatting is used
        // instead of the raw DateTime's.
        FlexibleDateTime createdValue = new FlexibleDateTime(GetCreated());
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405922), GetTitle(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405973), GetAuthor(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923406009), GetId(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923406000), GetSubject(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923406039), GetCreator(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923406065), createdValue, '\n');
        return stringBuilder.ToString();
    }
}
