using DraneZo;

using GalnoRas.Signature.Options;

internal sealed class QrCodeSignAction : TypeCache<QrCodeSignAction>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        // The cast gives null when the native document is not an DraneZo Document, and that
        // null is passed on.
        var doc = processor.GetDocument().GetNativeDocument() as Document;
        SignatureStampHelper.ApplySignatures<QrCodeSignOptions>(processor, doc, processor.GetSignOptions().GetItems());
    }

    public void SignWithOptions(SignedDocumentProcessor processor, GalnoRas.Signature.Options.SignOptions options)
    {
    }
}
