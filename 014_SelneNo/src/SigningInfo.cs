using System;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// Plain holder of signing values. It does no validation, accepts null, and does not dispose the
/// certificate.
/// </summary>
internal sealed class SigningInfo
{
    private X509Certificate2 certificate;
    private string signerName;
    private string signReason;
    /// <summary>
    /// The constructor is the only one and always assigns signingTime, so this initial value never
    /// remains.
    /// </summary>
    private DateTime signingTime = DateTime.MinValue;
    private TimestampProvider timestampProvider;

    public SigningInfo(X509Certificate2 certificate, string signerName, string signReason, DateTime signingTime, TimestampProvider timestampProvider)
    {
        SetCertificate(certificate);
        SetSignerName(signerName);
        SetSignReason(signReason);
        SetSigningTime(signingTime);
        SetTimestampProvider(timestampProvider);
    }

    /// <summary>Gets the X509 certificate.</summary>
    /// <returns>The X509 certificate.</returns>
    public X509Certificate2 GetCertificate()
    {
        return certificate;
    }

    /// <summary>Sets the X509 certificate.</summary>
    /// <param name="value">The X509 certificate to set.</param>
    public void SetCertificate(X509Certificate2 value)
    {
        // The certificate reference is stored as given.
        certificate = value;
    }

    /// <summary>Gets the signer name.</summary>
    /// <returns>The signer name.</returns>
    public string GetSignerName()
    {
        return signerName;
    }

    /// <summary>Sets the signer name.</summary>
    /// <param name="value">The signer name to set.</param>
    public void SetSignerName(string value)
    {
        signerName = value;
    }

    /// <summary>Gets the reason for signing.</summary>
    /// <returns>The reason for signing.</returns>
    public string GetSignReason()
    {
        return signReason;
    }

    /// <summary>Sets the reason for signing.</summary>
    /// <param name="value">The reason for signing to set.</param>
    public void SetSignReason(string value)
    {
        signReason = value;
    }

    /// <summary>Gets the signing time.</summary>
    /// <returns>The signing time.</returns>
    public DateTime GetSigningTime()
    {
        return signingTime;
    }

    /// <summary>Sets the signing time.</summary>
    /// <param name="value">The signing time to set.</param>
    public void SetSigningTime(DateTime value)
    {
        signingTime = value;
    }

    /// <summary>Gets the timestamp provider.</summary>
    /// <returns>The timestamp provider.</returns>
    public TimestampProvider GetTimestampProvider()
    {
        return timestampProvider;
    }

    /// <summary>Sets the timestamp provider.</summary>
    /// <param name="value">The timestamp provider to set.</param>
    public void SetTimestampProvider(TimestampProvider value)
    {
        timestampProvider = value;
    }
}
