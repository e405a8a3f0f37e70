/// <summary>
/// Writes a CertificateChain, or writes an ItemBundle and yields an InputItem.
/// </summary>
internal interface IWriter
{
  void Write(CertificateChain p0);

  InputItem WriteTo(ItemBundle p0);
}
