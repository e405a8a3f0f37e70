/*
 * Conversion step that clears a presentation's built-in and/or custom document properties when its
 * metadata load options ask for it; any other document, or options without the metadata interface,
 * passes through unchanged.
 */
using System.Threading;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class MetadataCleaner : IConvertProcessor
{
    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions quavaLioptions,
        CancellationToken cancellationToken = default (CancellationToken))
    {
        if (!(document is PresentationConverter6 pres))
            return document;
        if (!(document.LoadOptions() is IMetadataLoadOptions loadOptions))
            return document;
        if (loadOptions.ClearBuiltInDocumentProperties)
            pres.GetPresentation().DocumentProperties.ClearBuiltInProperties();
        if (loadOptions.ClearCustomDocumentProperties)
            pres.GetPresentation().DocumentProperties.ClearCustomProperties();
        // Same object as the input, modified in place.
        return pres;
    }
}
