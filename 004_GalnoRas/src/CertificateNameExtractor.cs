using System;

/// <summary>
/// Helper class for reading certificate information.
/// </summary>
internal sealed class CertificateNameExtractor
{
	/// <summary>
	/// Get certificate issuer.
	/// </summary>
	/// <param name="certificate">The certificate.</param>
	/// <returns>The certificate issuer.</returns>
	public static IssuerName ExtractIssuer(AttributeHolder certificate)
	{
		try
		{
			// Parses the encoded certificate and reads the issuer name from it.
			AnnotationWrapper parser = AnnotationWrapper.Wrap(PdfObject.ReadFromBytes(certificate.__n0b1926c3e295b86a0439e904()));
			IssuerName result = parser.GetBorder();
			return result;
		}
		catch (System.Exception ex)
		{
			// Any parse or read failure is wrapped in guu, with the cause kept as the inner
			// exception.
			throw new guu("Could not extract issuer", ex);
		}
	}

	/// <summary>
	/// Gets certificate subject.
	/// </summary>
	/// <param name="certificate">The certificate.</param>
	/// <returns>The certificate subject.</returns>
	public static IssuerName ExtractSubject(AttributeHolder certificate)
	{
		try
		{
			AnnotationWrapper parser = AnnotationWrapper.Wrap(PdfObject.ReadFromBytes(certificate.__n0b1926c3e295b86a0439e904()));
			// Same parse as ExtractIssuer, but this reads the subject.
			IssuerName result = parser.GetAction();
			return result;
		}
		catch (System.Exception ex)
		{
			throw new guu("Could not extract subject", ex);
		}
	}

	/// <summary>
	/// Get revocation list issuer.
	/// </summary>
	/// <param name="certificate">The revocation list.</param>
	/// <returns>The issuer.</returns>
	public static IssuerName ExtractIssuer(RevocationList certificate)
	{
		try
		{
			// Revocation lists are parsed as a sequence, not as a certificate.
			SequenceObject sequence = SequenceObject.Create(PdfObject.ReadFromBytes(certificate.__ndbe8daab72c963fd274b8601()));
			IssuerName result = sequence.GetEntryType();
			return result;
		}
		catch (System.Exception ex)
		{
			// Failures here are wrapped in ark, a different type from the certificate methods, so
			// callers must catch both.
			throw new ark("Could not extract issuer", ex);
		}
	}
}
