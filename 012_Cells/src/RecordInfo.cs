/*
 * Holds thirteen optional record fields: ten strings and three DateTime values. Each field is read
 * by a parameterless method and written by a same-named overload taking the value, with no
 * validation on write.
 */
using System;

internal sealed class RecordInfo
{
    /// <summary>
    /// Every string field starts as null until its setter is called.
    /// </summary>
    private string title;
    private string description;
    private string version;
    private string author;
    private string url;
    private string category;
    private string tag;
    private string note;
    private string status;
    private string code;
    /// <summary>
    /// DateTime.MinValue marks an unset date. A caller cannot tell that apart from a MinValue that
    /// was explicitly stored.
    /// </summary>
    private DateTime created = DateTime.MinValue;
    private DateTime modified = DateTime.MinValue;
    private DateTime expires = DateTime.MinValue;
    
    /// <summary>
    /// Reading and writing use overloads of one name, so callers write Title() to read and
    /// Title(value) to write rather than using a property.
    /// </summary>
    public string Title()
    {
        return title;
    }

    public void Title(string value)
    {
        title = value;
    }

    public string Description()
    {
        return description;
    }

    public void Description(string value)
    {
        description = value;
    }

    public string Author()
    {
        return author;
    }

    public void Author(string value)
    {
        author = value;
    }

    public string Version()
    {
        return version;
    }

    public void Version(string value)
    {
        version = value;
    }

    public string Url()
    {
        return url;
    }

    public void Url(string value)
    {
        url = value;
    }

    public string Category()
    {
        return category;
    }

    public void Category(string value)
    {
        category = value;
    }

    public string Tag()
    {
        return tag;
    }

    public void Tag(string value)
    {
        tag = value;
    }

    public string Note()
    {
        return note;
    }

    public void Note(string value)
    {
        note = value;
    }

    public string Status()
    {
        return status;
    }

    public void Status(string value)
    {
        status = value;
    }

    public string Code()
    {
        return code;
    }

    public void Code(string value)
    {
        code = value;
    }

    public DateTime Created()
    {
        return created;
    }

    /// <summary>
    /// Setting a date replaces it as given; Kind and time zone are not adjusted.
    /// </summary>
    public void Created(DateTime value)
    {
        created = value;
    }

    public DateTime Modified()
    {
        return modified;
    }

    public void Modified(DateTime value)
    {
        modified = value;
    }

    public DateTime Expires()
    {
        return expires;
    }

    public void Expires(DateTime value)
    {
        expires = value;
    }
}
