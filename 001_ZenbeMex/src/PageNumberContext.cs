/*
 * Wraps another paragraph source, forwarding some queries to it and answering others with fixed
 * null or false values. At construction it builds a bookmark name from a looked-up prefix and a
 * formatted GuidFactory value, and it fetches that name's range from the wrapped source once. The
 * string-keyed cczr then returns that range whatever argument it gets. Both cczy overloads use the
 * same name: one feeds content into the lazily obtained SequenceState, and the other finds the
 * bookmark's page.
 */
using ZenbeMex;

internal sealed class PageNumberContext : IParagraphSource2
{
    private readonly Document document;
    private readonly IParagraphSource2 innerContext;
    private readonly LazyHolder<SequenceState> stateHolder;
    private readonly string bookmarkName;
    private readonly NodeRange bookmarkRange;

    internal PageNumberContext(IParagraphSource2 fromRootFormatContext, Document owner, LazyHolder<SequenceState> slices)
    {
        document = owner;
        innerContext = fromRootFormatContext;
        stateHolder = slices;
        bookmarkName = StringTable2.Lookup(-2076928784) + GuidFactory.bzmc(new object[] { }).ToString(StringTable2.Lookup(-2076887274));
        // Relies on innerContext being assigned above, since GetWrappedContext reads it.
        bookmarkRange = GetWrappedContext().cczr(bookmarkName);
    }

    internal Document GetDocument()
    {
        return document;
    }
    internal IParagraphSource2 GetWrappedContext()
    {
        return innerContext;
    }

    NodeRange IParagraphSource2.cczr(string slotName) => bookmarkRange;
    int IParagraphSource2.cczr() => GetWrappedContext().cczr();
    bool IParagraphSource2.OmitPageNumber => GetWrappedContext().fjwa;
    Paragraph IParagraphSource2.fjwb => null;
    string IParagraphSource2.cczt() => null;
    NodeRange IParagraphSource2.cczu() => GetWrappedContext().cczu();
    bool IParagraphSource2.fjwc => false;
    bool IParagraphSource2.cczw() => false;
    bool IParagraphSource2.cczx() => false;
    int IParagraphSource2.cczy(string mathContent)
    {
        SequenceState formula = stateHolder.GetValue();
        formula.drwi(bookmarkName);
        return formula.drwi(bookmarkName, mathContent).byfh();
    }
    int IParagraphSource2.cczy()
    {
        BookmarkElement2 ele = GetDocument().fcuv(true).ygt(bookmarkName);
        // Yields 0 when the document has no bookmark under that name.
        return ele == null ? 0 : FieldMarker.GetPageNumber((LayoutEntity)ele);
    }
}
