/*
 * Places barcode signatures into a ZenbeMex document. Sign builds one DocumentBuilder and
 * LayoutCollector, then hands each BarcodeSignOptions to DocumentHelpers2.PlaceSignatures. With
 * each one it passes delegates that supply the page numbers and the barcode stream, plus the
 * rotation angle and shape position. SignWithOptions does nothing.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using ZenbeMex.Settings;
using GalnoRas.Signature.Options;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class BarcodeSignatureRenderer : TypeCache<BarcodeSignatureRenderer>, ISigner {
    /// <summary>
    /// Only ZenbeMex documents are handled; any other instance leaves the document unchanged.
    /// One builder and one layout collector serve every option.
    /// </summary>
    public void Sign(SignedDocumentProcessor context) {
        Document document = context.GetDocument().GetInstance() as Document;
        if (document != null) {
            DocumentBuilder builder = new DocumentBuilder(document);
            LayoutCollector collector = new LayoutCollector(document);
            foreach (SignOptions sign in context.GetSignOptions().GetItems()) {
                if (sign is BarcodeSignOptions barcodeSignOptions) {
                    DocumentHelpers2.PlaceSignatures(context, document, builder, collector, barcodeSignOptions, new DocumentHelpers2.PageIndexResolver(barcodeSignOptions.GetPageNumbers), new DocumentHelpers2.StreamProvider(barcodeSignOptions.CreateBarcodeStream), (double)barcodeSignOptions.RotationAngle, barcodeSignOptions.ShapePosition);
                }
                // Checked after every option, barcode or not, so a cancel stops the loop before
                // the next option but never interrupts a placement already under way.
                if (context.GetIsCanceled()) {
                    break;
                }
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor context, SignOptions options) {
    }
}
