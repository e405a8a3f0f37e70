/// <summary>
/// Contract that returns a CertificateChain for a string name.
/// </summary>
internal interface IFontLookup2
{
  CertificateChain Find(string name);
}
