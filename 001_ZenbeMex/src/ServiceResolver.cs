/*
 * Maps a descriptor's content type to an EntryKind and builds the matching DecoderBase3 handler.
 * GetConverterIdFromOdfDoc does the mapping by comparing the content type with table strings, and
 * CreateHandler switches on the result. Most handlers receive a DocumentLoader, which is taken
 * lazily from the service provider. For the four template kinds, m_pureOdf.Compressed() decides
 * between an EmptyStreamSource and a kind-specific handler.
 */
using System;

/// <summary>
/// Creates handlers for content by its content type.
/// </summary>
internal sealed class ServiceResolver
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ServiceResolver"/> class.
    /// </summary>
    public ServiceResolver(IStringSet pureOdf, IServiceProvider serviceProvider)
    {
        this.m_pureOdf = pureOdf;
        // Resolution is deferred until first use and then cached by Lazy. The cast throws
        // InvalidCastException if the provider returns another type, and a missing service yields
        // null.
        this.m_metrics = new Lazy<DocumentLoader>(() => (DocumentLoader)serviceProvider.GetService(typeof(DocumentLoader)));
    }

    /// <summary>
    /// Gets the lazily resolved document loader.
    /// </summary>
    internal DocumentLoader GetContext()
    {
        // The first call triggers the service lookup; later calls return the same loader.
        return m_metrics.Value;
    }

    /// <summary>
    /// Gets a handler for the content type of the specified descriptor.
    /// </summary>
    internal DecoderBase3 CreateHandler(Descriptor odfDoc)
    {
        // The text, formula and draw-page kinds never touch m_metrics, so only the other kinds
        // force the loader lookup.
        switch (GetConverterIdFromOdfDoc(odfDoc.GetContentType()))
        {
            case EntryKind.chtText:
                return new NullHandler();
            case EntryKind.chtFormula:
                return new Ascii85Decoder();
            case EntryKind.chtChart:
                return new LzwCompressor(m_metrics.Value);
            case EntryKind.chtGraphics:
                return new CompressedStreamPart(m_metrics.Value);
            case EntryKind.chtGraphicsDrawPage:
                return new PassthroughHandler();
            case EntryKind.chtTextTemplate:
                // A compressed set makes this an EmptyStreamSource tagged with this kind;
                // otherwise a TiffWriter is created. The three template cases below follow the
                // same pattern.
                return m_pureOdf.Compressed() ? (DecoderBase3)new EmptyStreamSource(EntryKind.chtTextTemplate, m_metrics.Value) : new TiffWriter(m_metrics.Value);
            case EntryKind.chtFormulaTemplate:
                return m_pureOdf.Compressed() ? (DecoderBase3)new EmptyStreamSource(EntryKind.chtFormulaTemplate, m_metrics.Value) : new StreamHandler(m_metrics.Value);
            case EntryKind.chtGraphicsTemplate:
                return m_pureOdf.Compressed() ? (DecoderBase3)new EmptyStreamSource(EntryKind.chtGraphicsTemplate, m_metrics.Value) : new ImageEntry(m_metrics.Value);
            case EntryKind.chtPresentationTemplate:
                return m_pureOdf.Compressed() ? (DecoderBase3)new EmptyStreamSource(EntryKind.chtPresentationTemplate, m_metrics.Value) : new ValueHandler(m_metrics.Value);
            case EntryKind.chtWeb:
                return new ContentLoader(m_metrics.Value);
            // Unrecognized content types end here, so CreateHandler throws
            // InvalidOperationException rather than returning a handler.
            case EntryKind.chtUnknown:
                throw new InvalidOperationException(StringTable2.Lookup(-2077007158));
            default:
                return null;
        }
    }

    /// <summary>
    /// Gets the kind of handler for a content type.
    /// </summary>
    private static EntryKind GetConverterIdFromOdfDoc(string mimeType)
    {
        // Each kind accepts up to two content type strings, and the checks run in order, so the
        // first match wins; comparison is ordinal and case-sensitive.
        if (mimeType == StringTable2.Lookup(-2077002602) || mimeType == StringTable2.Lookup(-2077002600))
            return EntryKind.chtText;

        if (mimeType == StringTable2.Lookup(-2077002569) || mimeType == StringTable2.Lookup(-2077002567))
            return EntryKind.chtFormula;

        if (mimeType == StringTable2.Lookup(-2077002543) || mimeType == StringTable2.Lookup(-2077002533))
            return EntryKind.chtChart;

        if (mimeType == StringTable2.Lookup(-2077002504) || mimeType == StringTable2.Lookup(-2077002559))
            return EntryKind.chtGraphics;

        if (mimeType == StringTable2.Lookup(-2077002523) || mimeType == StringTable2.Lookup(-2077002514))
            return EntryKind.chtGraphicsDrawPage;

        if (mimeType == StringTable2.Lookup(-2077001979) || mimeType == StringTable2.Lookup(-2077001969))
            return EntryKind.chtTextTemplate;

        // The formula template, presentation template and web kinds each accept only one string.
        if (mimeType == StringTable2.Lookup(-2077006571))
            return EntryKind.chtFormulaTemplate;

        if (mimeType == StringTable2.Lookup(-2077001946) || mimeType == StringTable2.Lookup(-2077001944))
            return EntryKind.chtGraphicsTemplate;

        if (mimeType == StringTable2.Lookup(-2077007131))
            return EntryKind.chtPresentationTemplate;

        if (mimeType == StringTable2.Lookup(-2077006533))
            return EntryKind.chtWeb;

        // Any other string, including null, maps to chtUnknown.
        return EntryKind.chtUnknown;
    }

    private readonly IStringSet m_pureOdf;
    private readonly Lazy<DocumentLoader> m_metrics;
}
