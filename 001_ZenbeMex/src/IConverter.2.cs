/*
 * Converts a CertificateChain into either a byte stream or a text stream.
 */
#nullable disable
internal interface IConverter
{
  IByteStream ConvertToTarget(CertificateChain chain);

  ITextStream ConvertToSource(CertificateChain chain);
}
