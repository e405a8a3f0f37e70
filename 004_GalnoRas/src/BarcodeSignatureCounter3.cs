/*
 * Counts barcode signatures for two kinds of input; each overload returns 0 when its argument is
 * not the PDF-specific type it casts to.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class BarcodeSignatureCounter3 : TypeCache<BarcodeSignatureCounter3>, ISizeResolver
{
  public int __n1197d45d79facdf7a334b44a(SignatureOperation2 operation)
  {
    PdfSignatureHandler2 handler = operation as PdfSignatureHandler2;
    int num = 0;
    if (handler != null)
    {
      // Each barcode signature of the document adds its akrd result. Cancellation is checked after
      // the add, so the current signature still counts and the partial sum is returned.
      foreach (BarcodeSignature barcodeSignature in operation.GetDocument2().aoho())
      {
        num += StampPlacement.akrd<BarcodeSignatureMetaInfo>(handler, (BaseSignature) barcodeSignature);
        if (operation.GetIsCanceled())
          break;
      }
    }
    return num;
  }

  public int __n1197d45d79facdf7a334b44a(PreviewProcessor processor)
  {
    PdfPageSource2 pageSource = processor as PdfPageSource2;
    int count = 0;
    // The count is whatever RemoveSignaturesOfType reports for barcode signatures on this page
    // source.
    if (pageSource != null)
      count += StampPlacement.RemoveSignaturesOfType(pageSource, SignatureType.Barcode);
    return count;
  }
}
