/*
 * Wraps a single text string as a model item; the string-only constructor leaves the size at -1 by
 * -1, and enumeration builds a new TextPart with -1 dimensions on every call.
 */
using System.Collections.Generic;

internal sealed class TextPrimitiveSource : ModelItem
{
    private readonly string _note;

    public TextPrimitiveSource(string note) : base(-1, -1)
    {
        _note = note;
    }

    public TextPrimitiveSource(TextPart item) : base(item.GetWidth(), item.GetHeight())
    {
        _note = item.GetText();
    }

    public override PartKind GetKind()
    {
        return PartKind.Text;
    }

    public string GetText()
    {
        return _note;
    }

    public override IEnumerable<Part> EnumeratePrimitives()
    {
        yield return new TextPart(GetText(), -1, -1);
    }
}
