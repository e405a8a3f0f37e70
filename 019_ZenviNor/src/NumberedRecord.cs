/*
 * Element that carries a frame index: the index is parsed from text, applied to the RasterImage2
 * taken from the document state, and written back through a template.
 */
using System;

internal sealed class NumberedRecord : DelimitedElement
{
    private int _idToBeWritten;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802305);
    }

    public int GetIndex()
    {
        return _idToBeWritten;
    }

    public void SetIndex(int value) => _idToBeWritten = value;

    public override int IndexOf(string text)
    {
        // Drops the first two characters and the last one, so "ab42c" yields 42; content that is
        // not numeric makes int.Parse throw.
        _idToBeWritten = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        RasterImage2 image = state.__n57a5f37b9bcbdab2fdebde35();
        image.SetFrameIndex(_idToBeWritten);
    }

    public override string ToString()
    {
        string separator = NumericFormatBase.TextSeparator;
        string template = ResourceStrings2.GetString(-922802363);
        string placeholder = ResourceStrings2.GetString(-923331296);
        // The output is the shared separator followed by the template with its placeholder
        // replaced by the index.
        return string.Concat(separator, template.Replace(placeholder, _idToBeWritten.ToString()));
    }
}
