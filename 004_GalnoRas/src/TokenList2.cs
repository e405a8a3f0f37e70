/*
 * Ordered list of strings written to a PdfWriter as a bracketed array.
 */
using System.Collections.Generic;

internal sealed class TokenList2
{
    private readonly List<string> items = new List<string>();

    public TokenList2()
    {
    }

    internal void Write(PdfWriter writer)
    {
        writer.Write("[");
        // Every item is followed by a space, including the last, so ["a","b"] writes "[a b ]" and
        // an empty list writes "[]".
        for (int i = 0; i < this.items.Count; i++)
        {
            writer.Write(this.items[i]);
            writer.Write(" ");
        }
        writer.Write("]");
    }

    internal void Add(string item)
    {
        this.items.Add(item);
    }

    internal int Count()
    {
        return this.items.Count;
    }

    internal string this[int index]
    {
        get
        {
            return this.items[index];
        }
    }
}
