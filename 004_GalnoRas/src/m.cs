/*
 * Holds a visitor node that brackets its children between enter and leave calls, and a step that
 * edits a PDF document in place before conversion, guided by its load options. The PDF step
 * returns any other document unchanged. For a PDF it applies the chosen removals, switches a
 * dynamic form to a standard one and clears metadata as asked, then returns the same document
 * object.
 */
using System.Threading;

internal sealed class VisitableNode6 : NodeContainer
{
    public override void Accept(ElementVisitor2 visitor)
    {
        // EnterNode runs before the children are visited and LeaveNode after them, so the visitor
        // sees the nesting.
        visitor.EnterNode(this);
        base.Accept(visitor);
        visitor.LeaveNode(this);
    }
}

internal sealed class PdfConversionPreprocessor : IConvertProcessor
{
    public IConvertibleDocument Process(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions settings, CancellationToken cancellationToken = default(CancellationToken))
    {
        PdfDocumentHandler sourceDocument;
        if (!(document is PdfDocumentHandler sourceDocument2))
        {
            return document;
        }

        sourceDocument = sourceDocument2;
        // When the load options are not PDF load options, a default instance is used, so the steps
        // below take the default settings.
        GalnoRas.Conversion.Options.Load.PdfLoadOptions pdfLoadOptions = document.LoadOptions() as GalnoRas.Conversion.Options.Load.PdfLoadOptions ?? new GalnoRas.Conversion.Options.Load.PdfLoadOptions();
        if (pdfLoadOptions.HidePdfAnnotations)
        {
            foreach (DraneZo.Page page in sourceDocument.GetDocument().Pages)
            {
                page.Annotations.Delete();
            }
        }

        if (pdfLoadOptions.RemoveEmbeddedFiles)
        {
            sourceDocument.GetDocument().EmbeddedFiles.Delete();
        }

        if (pdfLoadOptions.FlattenAllFields)
        {
            sourceDocument.GetDocument().Form.Flatten();
        }

        if (pdfLoadOptions.RemoveJavascript)
        {
            DraneZo.JavaScriptCollection javaScript = sourceDocument.GetDocument().JavaScript;
            foreach (string item in javaScript.Keys)
            {
                javaScript.Remove(item);
            }

            // Clearing OpenAction also drops the action that runs when the document is opened.
            sourceDocument.GetDocument().OpenAction = null;
        }

        // This step runs whatever the options say: a dynamic form is always turned into a standard
        // one.
        if (sourceDocument.GetDocument().Form != null && sourceDocument.GetDocument().Form.Type == DraneZo.Forms.FormType.Dynamic)
        {
            sourceDocument.GetDocument().Form.Type = DraneZo.Forms.FormType.Standard;
        }

        // Metadata settings are read through a separate interface, so they apply to any load
        // options type that implements it.
        GalnoRas.Conversion.Options.Load.IMetadataLoadOptions metadataLoadOptions = document.LoadOptions() as GalnoRas.Conversion.Options.Load.IMetadataLoadOptions;
        if (metadataLoadOptions != null)
        {
            if (metadataLoadOptions.ClearCustomDocumentProperties)
            {
                sourceDocument.GetDocument().Info.ClearCustomData();
            }

            if (metadataLoadOptions.ClearBuiltInDocumentProperties)
            {
                sourceDocument.GetDocument().Info.Keywords = null;
                sourceDocument.GetDocument().Info.Author = null;
                sourceDocument.GetDocument().Info.Creator = null;
                sourceDocument.GetDocument().Info.Subject = null;
                sourceDocument.GetDocument().Info.Title = null;
                sourceDocument.GetDocument().Info.Producer = null;
                sourceDocument.GetDocument().Info.Trapped = null;
                // The time zones are reset to zero, and the creation and modification dates are
                // removed by key.
                sourceDocument.GetDocument().Info.ModTimeZone = System.TimeSpan.Zero;
                sourceDocument.GetDocument().Info.CreationTimeZone = System.TimeSpan.Zero;
                sourceDocument.GetDocument().Info.Remove("CreationDate");
                sourceDocument.GetDocument().Info.Remove("ModDate");
            }
        }

        return sourceDocument;
    }
}
