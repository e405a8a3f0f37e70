/*
 * Reads the annotations from every page of the PDF held by the operation's context. When run as an
 * operation, it deletes all of them instead.
 */
using DraneZo;
using DraneZo.Annotations;
using GalnoRas.Metadata.Formats.Document;
using System.Collections.Generic;

internal sealed class PdfAnnotationExtractor : ContextualOperation
{
    private readonly AnnotationConverter annotationConverter;

    public PdfAnnotationExtractor(PdfMetadataHandler document) 
        : base(document)
    {
        annotationConverter = new AnnotationConverter();
    }

    public PdfAnnotation[] GetAnnotations()
    {
        var annotationsList = new List<PdfAnnotation>();
        foreach (Page page in this.GetContext().GetValue().Pages)
        {
            foreach(Annotation annotation in page.Annotations)
            {
                // A failing annotation is logged and skipped, so one bad annotation does not stop
                // the rest.
                try
                {
                    annotationsList.Add(annotationConverter.ConvertAnnotation(annotation));
                }
                catch
                {
                    GalnoRas.Metadata.Logging.Logging.LogWarning("Get PdfAnnotation Error");
                }
            }
        }
        // When no annotation converts, the result is null rather than an empty array.
        if (annotationsList.Count <= 0)
            return null;
        return annotationsList.ToArray();
    }

    public override void Run()
    {
        foreach (Page pdfPage in this.GetContext().GetValue().Pages)
        {
            pdfPage.Annotations.Delete();
        }
    }
}
