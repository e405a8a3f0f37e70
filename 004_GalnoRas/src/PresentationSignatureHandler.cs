/*
 * Applies digital signatures to a presentation loaded with Aspose.Slides. Sign walks the
 * processor's sign options, turns each DigitalSignOptions into a signature added to the
 * presentation, and skips every other option type.
 */
using Aspose.Slides;
using GalnoRas.Signature.Options;

internal sealed class PresentationSignatureHandler : TypeCache<PresentationSignatureHandler>, ISigner
{
    public void Sign(SignedDocumentProcessor context)
    {
        Presentation document = null;
        DigitalSignOptions options = null;
        Presentation presentation = context.GetDocument().GetSourceDocument() as Presentation;
        if (presentation != null)
            document = presentation;

        // A source document that is not a Presentation makes Sign return without signing or
        // logging anything.
        if (document == null)
            return;

        foreach (SignOptions signOptions in context.GetSignOptions().GetItems())
        {
            DigitalSignOptions digitalSignOptions = signOptions as DigitalSignOptions;
            if (digitalSignOptions == null)
                continue;//ignore all another options

            options = digitalSignOptions;
            Aspose.Slides.IDigitalSignature digitalSignature = options.CreateGalsaRioSignature();
            document.DigitalSignatures.Add(digitalSignature);

            context.LogSignatureAdded(options, 0);
            // A false result stops the loop, so the remaining options are not applied, though
            // signatures already added stay on the document.
            if (!context.RaiseProcessProgress())
                return;
        }
    }

    public void SignWithOptions(SignedDocumentProcessor context, SignOptions options)
    {
    }
}
