/*
 * Builds a new annotator for a document type by pairing a type-specific version saver with a
 * type-specific renderer, importer or exporter, and handing both the same culture and formatter.
 * Only the culture and formatter are shared across calls; every other object is created fresh on
 * each call. Email and Html get the same composition, and any other type gets null.
 */
using System.Globalization;
using GalnoRas.Annotation.Models;

internal static class AnnotatorFactory
{
    /// <summary>
    /// Fixed en-US culture passed to every component, so their formatting does not follow the
    /// machine's current culture.
    /// </summary>
    private static readonly CultureInfo culture = new CultureInfo("en-US");
    private static readonly ICultureFormatter formatter = new MessageSource();

    public static IVersionStore CreateAnnotator(DocumentType documentType)
    {
        switch (documentType)
        {
            case DocumentType.Pdf:
                return new PdfAnnotator((IVersionSaver) new PdfVersionSaver(culture, formatter),
                    new AnnotationImporter2(culture, formatter), culture, formatter);

            case DocumentType.Cells:
                return new CellsAnnotator((IVersionSaver) new CellsVersionSaver(culture, formatter),
                    new CellsAnnotationRenderer(culture, formatter), culture, formatter);

            case DocumentType.Slides:
                return new PresentationAnnotationSaver((IVersionSaver) new AnnotationSlideCleaner(culture, formatter),
                    new SlideAnnotationExporter(culture, formatter), culture, formatter);

            case DocumentType.Words:
                return new PresentationSaver4((IVersionSaver) new WordAnnotationExporter(culture, formatter),
                    new WordsAnnotationRenderer(culture, formatter), culture, formatter);

            case DocumentType.Images:
                return new ImageAnnotationSaver((IVersionSaver) new ImageVersionExporter(), new AnnotationRenderer2(culture, formatter),
                    culture, formatter);

            case DocumentType.Diagram:
                return new DiagramAnnotator((IVersionSaver) new VisioDiagramSaver(culture, formatter),
                    new DiagramAnnotationWriter(culture, formatter), culture, formatter);

            case DocumentType.Email:
            case DocumentType.Html:
                return new WordsAnnotationExporter((IVersionSaver) new HtmlAnnotationCleaner(culture, formatter),
                    new WordAnnotator(culture, formatter), culture, formatter);
        }

        // Reached for any DocumentType not listed above, so callers must handle a null annotator.
        return null;
    }
}
