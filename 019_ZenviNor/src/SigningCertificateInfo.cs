/*
 * Mutable bundle of an X509Certificate2, a password, a signer name, a signing time and a
 * DigestKind timestamp policy. The constructor sets every field through its setter, so the
 * MinValue initializer on signingTime is always replaced. Getters return the stored references as
 * they are, so the certificate object is shared with whoever passed or reads it.
 */
using System;
using System.Security.Cryptography.X509Certificates;

internal sealed class SigningCertificateInfo
{
	private X509Certificate2 certificate;

	private string password;

	private string signerName;

	private DateTime signingTime = DateTime.MinValue;

	private DigestKind timestampPolicy;

	public SigningCertificateInfo(X509Certificate2 certificateValue, string passwordValue, string signerNameValue, DateTime signingTimeValue, DigestKind timestampPolicyValue)
	{
		SetCertificate(certificateValue);
		SetPassword(passwordValue);
		SetSignerName(signerNameValue);
		SetSigningTime(signingTimeValue);
		SetTimestampPolicy(timestampPolicyValue);
	}

	public X509Certificate2 GetCertificate()
	{
		return certificate;
	}

	public void SetCertificate(X509Certificate2 value)
	{
		certificate = value;
	}

	public string GetPassword()
	{
		return password;
	}

	public void SetPassword(string value)
	{
		password = value;
	}

	public string GetSignerName()
	{
		return signerName;
	}

	public void SetSignerName(string value)
	{
		signerName = value;
	}

	public DateTime GetSigningTime()
	{
		return signingTime;
	}

	public void SetSigningTime(DateTime value)
	{
		signingTime = value;
	}

	public DigestKind GetTimestampPolicy()
	{
		return timestampPolicy;
	}

	public void SetTimestampPolicy(DigestKind value)
	{
		timestampPolicy = value;
	}
}
