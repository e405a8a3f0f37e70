/// <summary>
/// Copies an annotation's contents, name and page index into a new PdfAnnotation and returns it.
/// The page index is passed to SetPageNumber unchanged.
/// </summary>
internal sealed class AnnotationConverter {
    public GalnoRas.Metadata.Formats.Document.PdfAnnotation ConvertAnnotation(DraneZo.Annotations.Annotation annotation) {
        GalnoRas.Metadata.Formats.Document.PdfAnnotation result = new GalnoRas.Metadata.Formats.Document.PdfAnnotation();
        result.SetText(annotation.Contents);
        result.SetName(annotation.Name);
        result.SetPageNumber(annotation.PageIndex);
        return result;
    }
}
