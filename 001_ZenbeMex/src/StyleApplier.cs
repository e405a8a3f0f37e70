/*
 * Applies paragraph settings from the operation's two arguments. evpt()[0], when it is an
 * ErrorMessage, names a paragraph looked up through evpu().cfgg(), and a default paragraph is
 * built when that lookup returns null. evpt()[1], when it is an IMatrixElement, supplies spacing.
 * Both results go to evpu().cfgh().
 */
using System;
using System.Collections.Generic;

internal sealed class StyleApplier : OperationBase2
{
    private readonly CacheBase cache;

    public StyleApplier(OperationContext context, CacheBase cache) : base(LayoutType.Style, context, 2)
    {
        this.cache = cache;
    }

    internal override void ApplyParagraphStyle()
    {
        evpw();
        // cfgg() must be present before either argument is used; without it the call throws
        // ArgumentException.
        if (evpu().cfgg() == null)
            throw new ArgumentException(StringTable.cgza(1246906743));
        ParagraphSource paragraph = ResolveParagraph();
        if (paragraph != null)
            evpu().cfgh().dptw(paragraph);
        float spacing = GetSpacing();
        // GetSpacing returns -1 when the second argument is not an IMatrixElement. Because only
        // positive spacing is applied, that case and a zero value leave spacing unchanged, while a
        // boys() of -4.5 is applied as 4.5.
        if (spacing > 0f)
            evpu().cfgh().dpua(spacing);
    }

    private float GetSpacing()
    {
        var spacing = -1f;
        if (this.evpt()[1] is IMatrixElement element)
            spacing = Math.Abs((float) element.boys());

        return spacing;
    }

    private ParagraphSource ResolveParagraph()
    {
        var paragraph = (ParagraphSource) null;
        if (this.evpt()[0] is ErrorMessage message)
            paragraph = evpu().cfgg().annz().acxf(message.enam()) ??
                CreateDefaultParagraph();

        return paragraph;
    }

    private ParagraphSource CreateDefaultParagraph()
    {
        // The default paragraph gets a binding at (cfgh().dpuc(), 0) with an empty dictionary,
        // plus the fallback message for the cache's properties.
        var binding = new SubscriptionBinding(new PlanarVector(evpu().cfgh().dpuc(), 0f), new bkw(new Dictionary<long, float>(), 0f));
        var message = ResourceLookup.GetFallbackMessage(cache.GetProperties());

        var paragraph = new ParagraphSource();
        paragraph.eiqr((IMetricsSource2) binding);
        paragraph.eiqr(message);

        return paragraph;
    }
}
