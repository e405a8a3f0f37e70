/*
 * Holds an integer index parsed from text, starting at -1 for unset; once it is zero or more,
 * Accept turns bold on in the document state.
 */
using System;
using ZenviNor.Extensions;

internal sealed class LayerIndex : DelimitedElement
{
    private int index = -1;

    public LayerIndex()
    {
    }

    public override string GetName()
    {
        return "PhotometricInterpretation";
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public override int IndexOf(string text)
    {
        try
        {
            // Drops the first two characters and the last one, so "ab12)" gives "12" and index 12.
            // Non-numeric text sets index to 0, and the method returns 0 either way.
            index = int.Parse(text.Substring(2, text.Length - 1 - 2));
        }
        catch (FormatException)
        {
            index = 0;
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (index > -1)
        {
            state.SetBold(true);
        }
    }

    public override string ToString()
    {
        string separator = NumericFormatBase.TextSeparator;
        string template = "TagPreffix";
        string key = "<key>";
        return separator + template.Replace(key, index.ToString());
    }
}
