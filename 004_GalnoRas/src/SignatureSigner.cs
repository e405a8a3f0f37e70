/*
 * Sets up a signature preview processor that also holds the certificate used for signing.
 */
using System.Security.Cryptography.X509Certificates;
using GalnoRas.Signature;

internal sealed class SignatureSigner : PreviewProcessor, ICertificateHolder
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private X509Certificate2 certificate;

	/// <summary>
	/// The visitor, reporter and metadata provider come from TypeCache, and a CertificateLoader
	/// becomes the content handler once the base has been built.
	/// </summary>
	internal SignatureSigner(SignatureSettings settings)
		: base(TypeCache<NullVisitor>.GetOrCreate(), TypeCache<EventReporter>.GetOrCreate(), TypeCache<CertificateMetadataProvider>.GetOrCreate(), settings)
	{
		SetContentHandler(TypeCache<CertificateLoader>.GetOrCreate());
	}

	/// <summary>
	/// Stays null until a caller sets it; the setter stores the value as given with no checks.
	/// </summary>
	public X509Certificate2 SigningCertificate
	{
		get
		{
			return certificate;
		}
		set
		{
			certificate = value;
		}
	}
}
