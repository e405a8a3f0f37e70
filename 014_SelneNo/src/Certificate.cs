/*
 * Carries the data for one signature: an X.509 certificate, signer name, reason, signing time and
 * signature policy, all assigned by the constructor through the setters and replaceable later
 * without checks.
 */
using System;
using System.Security.Cryptography.X509Certificates;

internal sealed class Certificate
{
	public Certificate(X509Certificate2 certificate, string signerName, string reason, DateTime signingTime, SignaturePolicy signaturePolicy)
	{
		this.SetCertificate(certificate);
		this.SetSignerName(signerName);
		this.SetReason(reason);
		this.SetSigningTime(signingTime);
		this.SetSignaturePolicy(signaturePolicy);
	}

	public X509Certificate2 GetCertificate()
	{
		return this.certificate;
	}

	public void SetCertificate(X509Certificate2 value)
	{
		this.certificate = value;
	}

	public string GetSignerName()
	{
		return this.signerName;
	}

	public void SetSignerName(string value)
	{
		this.signerName = value;
	}

	public string GetReason()
	{
		return this.reason;
	}

	public void SetReason(string value)
	{
		this.reason = value;
	}

	public DateTime GetSigningTime()
	{
		return this.signingTime;
	}

	public void SetSigningTime(DateTime value)
	{
		this.signingTime = value;
	}

	public SignaturePolicy GetSignaturePolicy()
	{
		return this.signaturePolicy;
	}

	public void SetSignaturePolicy(SignaturePolicy value)
	{
		this.signaturePolicy = value;
	}

	private X509Certificate2 certificate;

	private string signerName;

	private string reason;

	private SignaturePolicy signaturePolicy;

	/// <summary>
	/// Starts at DateTime.MinValue, but the constructor overwrites it with the signingTime
	/// argument.
	/// </summary>
	private DateTime signingTime = DateTime.MinValue;
}
