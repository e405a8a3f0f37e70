/*
 * Plain holder for an author, a date and a paragraph collection, read and written only through
 * paired Get and Set methods; until set, author and paragraphs are null and the date is
 * default(DateTime).
 */
using System;
using ZenbeMex;

internal sealed class NZa
{
    private string author;

    private DateTime date;

    private ParagraphCollection paragraphs;

    public NZa()
    {
    }

    internal string GetAuthor()
    {
        return this.author;
    }

    internal void SetAuthor(string value)
    {
        this.author = value;
    }

    internal DateTime GetDate()
    {
        return this.date;
    }

    internal void SetDate(DateTime value)
    {
        this.date = value;
    }

    internal ParagraphCollection GetParagraphs()
    {
        return this.paragraphs;
    }

    internal void SetParagraphs(ParagraphCollection value)
    {
        this.paragraphs = value;
    }
}
