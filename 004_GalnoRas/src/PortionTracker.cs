/*
 * Tracks which paragraph holds a portion. The check is redone only when the shared ChangeCounter's
 * value differs from the value last seen, and then the paragraph collection is searched for the
 * portion.
 */
using Aspose.Slides;

internal sealed class PortionTracker : PortionKey
{
    private readonly IParagraphCollection _paragraphs;

    private readonly ISlideComponent _component;

    private readonly ChangeCounter _counter;

    private int _knownVersion;

    internal PortionTracker(IPortion portion, IParagraph paragraph, IParagraphCollection paragraphs, ISlideComponent component, ChangeCounter counter)
    {
        SetPortion(portion);
        SetParagraph(paragraph);
        _paragraphs = paragraphs;
        _component = component;
        _counter = counter;
        // This snapshot of the counter is compared on each lookup; a difference triggers
        // relocation.
        _knownVersion = counter.Value();
    }

    /// <summary>
    /// Keeps the current paragraph if it still contains the portion. Otherwise it adopts the first
    /// other paragraph in the collection that does. It throws InvalidOperationException when no
    /// paragraph contains the portion.
    /// </summary>
    private void RelocateParagraph()
    {
        if (GetParagraph().Portions.IndexOf(GetPortion()) != -1)
        {
            return;
        }

        for (int i = 0; i < _paragraphs.Count; i++)
        {
            IParagraph paragraph = _paragraphs[i];
            if (paragraph != GetParagraph() && paragraph.Portions.IndexOf(GetPortion()) != -1)
            {
                SetParagraph(paragraph);
                return;
            }
        }

        throw new System.InvalidOperationException();
    }

    internal IParagraph GetCurrentParagraph()
    {
        if (!HasPortion())
        {
            return GetParagraph();
        }

        if (_paragraphs == null)
        {
            return GetParagraph();
        }

        // The stored version is updated only after relocation succeeds, so a throw leaves the next
        // call to try again.
        if (_knownVersion == _counter.Value())
        {
            return GetParagraph();
        }

        RelocateParagraph();
        _knownVersion = _counter.Value();
        return GetParagraph();
    }

    /// <summary>
    /// True whenever a portion is set; it does not check that a paragraph contains it.
    /// </summary>
    internal bool IsInParagraph()
    {
        return HasPortion();
    }

    internal IPortion GetPortion2()
    {
        return GetPortion();
    }

    internal IParagraphCollection GetParagraphs()
    {
        return _paragraphs;
    }

    internal ISlideComponent GetComponent()
    {
        return _component;
    }
}
