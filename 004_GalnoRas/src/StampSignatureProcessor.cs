/*
 * Places stamp signatures into a ZenbeMex document. Sign creates one DocumentBuilder and one
 * LayoutCollector and reuses them for every stamp option. For each stamp option it passes the
 * option's page-number and stream callbacks, its rotation and its shape position to
 * DocumentHelpers2.PlaceSignatures. It checks for cancellation between options.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using GalnoRas.Signature.Options;

internal sealed class StampSignatureProcessor : TypeCache<StampSignatureProcessor>, ISigner
{
    /// <summary>
    /// Places only StampSignOptions items and skips other option types. When the source is not an
    /// ZenbeMex Document, nothing is placed.
    /// </summary>
    public void Sign(SignedDocumentProcessor applyContext)
    {
        var document = applyContext.GetDocument().GetSource() as Document;

        DocumentBuilder builder = new DocumentBuilder(document);
        LayoutCollector layoutCollector = new LayoutCollector(document);
        if (document != null)
        {
            foreach (SignOptions signAapearance in applyContext.GetSignOptions().GetItems())
            {
                var stampSignAppearance = signAapearance as StampSignOptions;

                if (stampSignAppearance != null)
                {
                    // Pages and the image stream are passed as delegates bound to this option, so
                    // PlaceSignatures obtains them on demand.
                    DocumentHelpers2.PlaceSignatures(applyContext, document, builder, layoutCollector, stampSignAppearance, new DocumentHelpers2.PageIndexResolver(stampSignAppearance.GetPageNumbers), new DocumentHelpers2.StreamProvider(stampSignAppearance.GetOrCreateStream), stampSignAppearance.RotationAngle, stampSignAppearance.ShapePosition);
                }
                // Cancellation is checked after every option, including skipped non-stamp ones, so
                // a stamp that has started placing always finishes before the method returns.
                if (applyContext.GetIsCanceled())
                    return;
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor applyContext, SignOptions signAppearance)
    {
    }
}
