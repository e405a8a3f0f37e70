using System;

internal sealed class IndexedOperand : NumericFormatBase
{
    /// <summary>The index</summary>
    private int index = -1;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802706);
    }

    /// <summary>
    /// Gets the index.
    /// </summary>
    public int GetIndex()
    {
        return index;
    }

    /// <summary>
    /// Sets the index.
    /// </summary>
    public void SetIndex(int value)
    {
        index = value;
    }

    /// <summary>
    /// Parses the index from the specified text.
    /// </summary>
    public override int IndexOf(string text)
    {
        // This drops the first two characters and the last one. For example, "ab12c" gives 12.
        // Text shorter than three characters makes Substring throw, and a non-numeric middle makes
        // int.Parse throw.
        index = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return index;
    }

    /// <summary>
    /// Reads the palette table into the current frame of the document.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        // The palette is read only for indices from 7 up to, but not including, short.MaxValue.
        if (index >= 7 && index < short.MaxValue)
            ColorMapCodec.ReadPaletteTable(GetData(), state.GetCurrentFrame());
    }

    /// <summary>
    /// Converts to string.
    /// </summary>
    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802700).Replace(ResourceStrings2.GetString(-923331296), index.ToString());
    }
}
