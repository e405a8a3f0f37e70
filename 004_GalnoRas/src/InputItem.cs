/// <summary>
/// Supplies a certificate chain.
/// </summary>
internal interface InputItem
{
	CertificateChain GetCertificateChain();
}
