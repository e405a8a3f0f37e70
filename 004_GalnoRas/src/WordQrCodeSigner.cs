/// <summary>
/// Places QR code signatures into a ZenbeMex document. One builder and one layout collector are
/// created per call and shared by every QR code option. DocumentHelpers2.PlaceSignatures receives
/// each option's page resolver, signature stream provider, rotation and position. Other option
/// types are skipped. SignWithOptions does nothing.
/// </summary>
internal sealed class WordQrCodeSigner : TypeCache<WordQrCodeSigner>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
      // Returns without signing when the content is not an ZenbeMex document.
      ZenbeMex.Document document = processor.GetDocument().GetContent() as ZenbeMex.Document;
      if (document == null)
      {
        return;
      }
      ZenbeMex.DocumentBuilder documentBuilder = new ZenbeMex.DocumentBuilder(document);
      ZenbeMex.Layout.LayoutCollector layoutCollector = new ZenbeMex.Layout.LayoutCollector(document);
      foreach (GalnoRas.Signature.Options.SignOptions item in processor.GetSignOptions().GetItems())
      {
        GalnoRas.Signature.Options.QrCodeSignOptions qrCodeSignOptions = item as GalnoRas.Signature.Options.QrCodeSignOptions;
        if (qrCodeSignOptions != null)
        {
          DocumentHelpers2.PlaceSignatures(processor, document, documentBuilder, layoutCollector, (GalnoRas.Signature.Options.SignOptions)qrCodeSignOptions, new DocumentHelpers2.PageIndexResolver(qrCodeSignOptions.GetPageNumbers), new DocumentHelpers2.StreamProvider(qrCodeSignOptions.GetSignatureStream), (double)qrCodeSignOptions.RotationAngle, qrCodeSignOptions.ShapePosition);
        }
        // Cancellation is checked after every option, including non-QR ones. The loop stops before
        // the next option, and signatures already placed stay in the document.
        if (processor.GetIsCanceled())
        {
          return;
        }
      }
    }

    public void SignWithOptions(SignedDocumentProcessor processor, GalnoRas.Signature.Options.SignOptions options)
    {
    }
}
