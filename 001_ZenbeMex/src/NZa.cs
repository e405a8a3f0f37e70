using System;
using ZenbeMex;

/// <summary>
/// Holds an author, a date and paragraphs without any checks; an unset date stays default(DateTime)
/// and unset references stay null.
/// </summary>
internal sealed class NZa
{
    private string author;

    private DateTime date;

    private ParagraphCollection paragraphs;

    public NZa()
    {
    }

    internal string d()
    {
        return this.author;
    }

    internal void e(string value)
    {
        this.author = value;
    }

    internal DateTime f()
    {
        return this.date;
    }

    internal void g(DateTime value)
    {
        this.date = value;
    }

    internal ParagraphCollection h()
    {
        return this.paragraphs;
    }

    internal void i(ParagraphCollection value)
    {
        this.paragraphs = value;
    }
}
