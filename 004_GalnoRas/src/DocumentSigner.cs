/*
 * Applies image signatures to the workbook held by a signed-document processor. Sign walks the
 * sign options in order, renders only the image options onto the workbook, and stops early once
 * the processor reports cancellation.
 */
using Aspose.Cells;
using GalnoRas.Signature.Options;

internal sealed class DocumentSigner : TypeCache<DocumentSigner>, ISigner
{
    public void Sign(SignedDocumentProcessor signedDocument)
    {
        Workbook iw = signedDocument.GetDocument().GetWorkbook() as Workbook;
        // A document whose inner object is not a Workbook is left untouched, without error.
        if (iw == null)
        {
            return;
        }

        foreach (SignOptions signOptions in signedDocument.GetSignOptions().GetItems())
        {
            ImageSignOptions isOpt = signOptions as ImageSignOptions;
            if (isOpt != null)
            {
                try
                {
                    SignatureRenderer.Render(signedDocument, signOptions, iw, new SignatureRenderer.RenderCallback(isOpt.GetOrCreateStream));
                }
                finally
                {
                    // Each image option is disposed right after its rendering, even when rendering
                    // throws.
                    isOpt.Dispose();
                }
            }

            // Cancellation is checked only after an option is handled, so the one in progress
            // always finishes.
            if (signedDocument.GetIsCanceled())
            {
                break;
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor signedDocument, SignOptions signOptions)
    {
    }
}
