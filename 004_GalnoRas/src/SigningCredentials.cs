/*
 * Holds a certificate, its key info and a private key for signing. Instances come from the static
 * loaders, which hand a stream and password to `GeneratorFactory`, from `FromCertificate`, or from
 * `Create` plus setters. `SetKeyInfo` also rebuilds the certificate from the key info.
 * `SetCertificate` and `SetPrivateKey` change only their own field.
 */
using System;
using System.IO;
using System.Security;

/// <summary>
/// Signing certificate builder.
/// </summary>
internal sealed class SigningCredentials
{
    private System.Security.Cryptography.X509Certificates.X509Certificate2
        certificate;

    private AttributeHolder
        keyInfo;

    private FlagHolder
        privateKey;

    public void SetKeyInfo(AttributeHolder value)
    {
        keyInfo = value;
        // Keeps the certificate in step with the new key info.
        SetCertificate(GeneratorFactory.CreateContext(keyInfo));
    }

    public AttributeHolder GetKeyInfo()
    {
        return keyInfo;
    }

    public void SetPrivateKey(FlagHolder value)
    {
        privateKey = value;
    }

    public FlagHolder GetPrivateKey()
    {
        return privateKey;
    }

    internal void SetCertificate(System.Security.Cryptography.X509Certificates.X509Certificate2 value)
    {
        certificate = value;
    }

    public System.Security.Cryptography.X509Certificates.X509Certificate2 GetCertificate()
    {
        return certificate;
    }

    public string LookupValue(ObjectIdentifier objectIdentifier)
    {
        // Reads the subject's values for the identifier. A `keyInfo` that is still null, as after
        // `Create()` alone, throws here.
        System.Collections.IList items = keyInfo.GetSubject().GetValueList(objectIdentifier);
        if (items == null || items.Count <= 0)
        {
            return null;
        }
        // Only the first of several values is returned; a missing or empty list gives null.
        return items[0].ToString();
    }

    public string LookupByName(string oid)
    {
        return LookupValue(new ObjectIdentifier(oid));
    }

    [LabelAttribute2(
        "Java hasn't SecureString analog: 1) it should be low-level-platform-dependent, but 2) can't be absolutely safe.")]

    public static SigningCredentials LoadFromBytes(byte[] bytes, SecureString password)
    {
        // The stream is disposed when `CreateContext` returns, so loading must finish reading it
        // inside the call.
        using (Stream stream = new MemoryStream(bytes))
        {
            return GeneratorFactory.CreateContext(stream, GeneratorFactory.CreateContext(password));
        }
    }

    public static SigningCredentials LoadFromBytes(byte[] bytes, string password)
    {
        using (Stream stream = new MemoryStream(bytes))
        {
            return GeneratorFactory.CreateContext(stream, password);
        }
    }

    public static SigningCredentials LoadFromFile(string file, string password)
    {
        using (var stream = File.Open(file, FileMode.Open, FileAccess.Read))
        {
            return GeneratorFactory.CreateContext((Stream)stream, password);
        }
    }

    public static SigningCredentials LoadFromFile(string file, string password, string alias)
    {
        using (var stream = File.Open(file, FileMode.Open, FileAccess.Read))
        {
            return GeneratorFactory.CreateContext((Stream)stream, password, alias);
        }
    }

    public static SigningCredentials FromCertificate(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
    {
        // Fails early, because `CreateFromCertificate` reads `certificate.PrivateKey`.
        if (!certificate.HasPrivateKey)
        {
            throw new System.InvalidOperationException("Certificate must contain private key.");
        }
        return CreateFromCertificate(certificate);
    }

    public static SigningCredentials Create()
    {
        return new SigningCredentials();
    }

    private static SigningCredentials CreateFromCertificate(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
    {
        var builder = new SigningCredentials();
        // Fields are set directly rather than through `SetKeyInfo`, so the given certificate is
        // kept instead of being rebuilt from the key info.
        builder.certificate = certificate;
        builder.keyInfo = GeneratorFactory.CreateContext(certificate);
        builder.privateKey = GeneratorFactory.CreateContext(certificate.PrivateKey);
        return builder;
    }
}
