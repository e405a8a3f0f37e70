/*
 * Wraps a DraneZo PDF document for a signing operation. OnPrepare registers a loader as content
 * handler and a saver as observer, adding an image exporter when the save options are
 * ExportImageSaveOptions. TryLoad extracts the document from a stream once and keeps its content
 * in PdfDocument. Reset writes it back to a stream and clears it. CanProcess refuses work when
 * modification checking is on and the modified flag is set.
 */
using GalnoRas.Signature.Options;

internal sealed class SignableDocument : SignedDocumentProcessor, ISignatureHandler2
{
    private DraneZo.Document pdfDocument;
    private bool isModified;
    public DraneZo.Document PdfDocument
    {
        get
        {
            return this.pdfDocument;
        }
        set
        {
            this.pdfDocument = value;
        }
    }
    public bool IsModified()
    {
        return this.isModified;
    }
    public void IsModified(bool value)
    {
        this.isModified = value;
    }
    internal override void OnPrepare()
    {
        SetContentHandler(TypeCache<PdfDocumentLoader3>.GetOrCreate());
        SetObserver(TypeCache<PdfDocumentSaver>.GetOrCreate());
        // The exporter is registered after the saver, so image export sets it last.
        if (GetSaveOptions() is ExportImageSaveOptions)
        {
            SetObserver(TypeCache<SignatureImageExporter>.GetOrCreate());
        }
    }
    internal static DraneZo.SaveFormat GetSaveFormat(SaveOptions saveOptions)
    {
        // Pdf is the default; only PdfSaveOptions can map it to another format, so any other
        // options type, or null, yields Pdf.
        DraneZo.SaveFormat pdfFormat = DraneZo.SaveFormat.Pdf;
        if (saveOptions is PdfSaveOptions)
        {
            pdfFormat = ((PdfSaveOptions)saveOptions).ConvertToAsposeFormat(pdfFormat);
        }
        return pdfFormat;
    }
    internal override void NotifyObserver()
    {
        if (GetDocument() != null)
        {
            GetObserver().ExportToImage((SignatureOperation)this);
        }
    }
    internal bool TryLoad(System.IO.Stream stream)
    {
        // Returns false and keeps the current document when one is already loaded or the stream is
        // null.
        if (PdfDocument == null && stream != null)
        {
            SetDocument(TypeCache<PdfDocumentLoader3>.GetOrCreate().Extract(stream, this));
            PdfDocument = (DraneZo.Document)GetDocument().GetContent();
            return true;
        }
        return false;
    }
    internal void Reset(System.IO.Stream stream)
    {
        // With a null stream the document is dropped without being saved.
        if (stream != null)
        {
            TypeCache<PdfDocumentSaver>.GetOrCreate().ExportToStream(stream, this, true);
        }
        ((SignatureOperation)this).SetDocument((LoadResult)null);
        // Clearing both the load result and PdfDocument lets a later TryLoad load again.
        PdfDocument = null;
    }
    internal override bool CanProcess()
    {
        var result = true;
        // With checking off, processing is allowed whatever the modified flag says.
        if (GetSignOptions().GetCheckModified())
        {
            result = !IsModified();
        }
        return result;
    }
}
