using ZenbeMex;
using ZenbeMex.Layout;
using GalnoRas.Signature.Options;

/// <summary>Represents logic for image signatures in Word documents.</summary>
internal sealed class ImageSignatureProcessor : TypeCache<ImageSignatureProcessor>, ISigner
{
  public void Sign(SignedDocumentProcessor processor)
  {
    // The as-cast yields null when the payload is not an ZenbeMex Document, and the method
    // then returns without signing.
    Document document = processor.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as Document;
    DocumentBuilder documentBuilder = new DocumentBuilder(document);
    LayoutCollector collector = new LayoutCollector(document);
    if (document == null)
      return;
    // Only ImageSignOptions entries are placed and other option types are skipped. Cancellation is
    // checked after each option, so an option that has started is placed in full.
    foreach (SignOptions option in processor.GetSignOptions().brwb())
    {
      ImageSignOptions imageSignOptions = option as ImageSignOptions;
      if (imageSignOptions != null)
        DocumentHelpers2.PlaceSignatures(processor, document, documentBuilder, collector, imageSignOptions, new DocumentHelpers2.PageIndexResolver(imageSignOptions.GetPageNumbers), new DocumentHelpers2.StreamProvider(imageSignOptions.GetOrCreateStream), imageSignOptions.RotationAngle, imageSignOptions.ShapePosition);
      if (processor.GetIsCanceled())
        return;
    }
  }

  public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
  {
  }
}
