/*
 * Loads the input stream with default PsLoadOptions through LoaderFactory2 into Document, then
 * wraps the document, its type and log as PsDocumentInfo.
 */
using DraneZo;
using GalnoRas.Conversion.Contracts;

internal sealed class PsDocumentInfoProvider : PdfPageStamper
{
    public override void LoadDocument()
    {
        PsLoadOptions options = new PsLoadOptions();

        Document = LoaderFactory2.LoadCadWithOptions(GetInputStream(), options);
    }

    public override IDocumentInfo GetDocumentInfo()
    {
        return new PsDocumentInfo(GetDocument(), GetDocType(), GetLog());
    }
}
