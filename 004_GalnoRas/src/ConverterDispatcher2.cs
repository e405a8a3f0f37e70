using System.Linq;

/// <summary>
/// Represents a converter that dispatches a document to the converter registered for its type.
/// </summary>
internal sealed class ConverterDispatcher2 : IConvertProcessor
{
    /// <summary>
    /// Converts a document with the converter matching its type, or returns it unchanged.
    /// </summary>
    public IConvertibleDocument Process(IConvertibleDocument document,
    GalnoRas.Conversion.Options.Convert.QuavaLioptions options, System.Threading.CancellationToken cancellationToken = default)
    {
        var converterByType = new System.Collections.Generic.Dictionary<System.Type,
        IConvertProcessor>()
        {
            {typeof(SvgDocumentLoader), new ConverterStepFour()}, {typeof(ImageFrameSource),
            new WatermarkProcessor()}, {typeof(PdfPageStamper), new WatermarkConverter2()},
            {typeof(WordDocumentProcessor), new WatermarkApplier()}, {typeof(DiagramDocumentInfoLoader),
            new WatermarkApplier3()},
            {typeof(WorkbookProcessor), new WorkbookConverter()}, {typeof(PresentationConverter6), new WatermarkConverter()},
            {typeof(WebDocumentStream), new WatermarkRenderer3()}
        };
        var converterKvp = converterByType.FirstOrDefault(kvp => kvp.Key != null && kvp.Key.IsAssignableFrom(document.GetType()));
        if (converterKvp.Key != null)
        {
            return converterKvp.Value.Process(document, options, cancellationToken);
        }

        return document;
    }
}
