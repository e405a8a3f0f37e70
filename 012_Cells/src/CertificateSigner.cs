/*
 * Signs and verifies byte blobs with one X.509 certificate, either as a raw RSA PKCS#1 or DSA
 * signature or as a CMS/PKCS#7 message. The certificate is loaded lazily from raw bytes, with a
 * password if one was given, or taken as supplied, and every operation reads it through
 * GetCertificate. Hash names on all paths come from GetHashName, so one Digest value picks the
 * same algorithm for signing, verifying and plain hashing.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

internal class CertificateSigner
{
	internal CertificateSigner(byte[] rawData)
	{
		this.rawData = rawData;
	}

	internal CertificateSigner(byte[] rawData, string password)
	{
		this.rawData = rawData;
		this.password = password;
	}

	internal CertificateSigner(X509Certificate2 certificate)
	{
		this.certificate = certificate;
	}

	private X509Certificate2 GetCertificate()
	{
		// Loaded once and then cached; bad bytes or a wrong password make the first call that
		// needs the certificate throw.
		if (this.certificate == null)
		{
			if (this.password == null)
			{
				this.certificate = new X509Certificate2(this.rawData);
			}
			else
			{
				this.certificate = new X509Certificate2(this.rawData, this.password);
			}
		}
		return this.certificate;
	}

	internal virtual byte[] Sign(byte[] pkgBytes, Digest hashAlgo)
	{
		string text = CertificateSigner.GetHashName(hashAlgo);
		AsymmetricSignatureFormatter asymmetricSignatureFormatter;
		// DSA keys get a DSA formatter; any other private key type goes to the RSA PKCS#1
		// formatter.
		if (this.GetCertificate().PrivateKey is DSACryptoServiceProvider)
		{
			asymmetricSignatureFormatter = new DSASignatureFormatter(this.GetCertificate().PrivateKey);
		}
		else
		{
			asymmetricSignatureFormatter = new RSAPKCS1SignatureFormatter(this.GetCertificate().PrivateKey);
		}
		asymmetricSignatureFormatter.SetHashAlgorithm(text);
		// The formatter signs a precomputed hash, so the data is hashed here with the same
		// algorithm named above.
		byte[] hash = CertificateSigner.HashAndSign(pkgBytes, hashAlgo);
		return asymmetricSignatureFormatter.CreateSignature(hash);
	}

	internal virtual byte[] SignCms(byte[] pkgBytes, string toSigOid, Digest hashAlgo)
	{
		ContentInfo contentInfo = new ContentInfo(new Oid(toSigOid), pkgBytes);
		SignedCms signedCms = new SignedCms(contentInfo);
		CmsSigner cmsSigner = new CmsSigner(this.GetCertificate());
		cmsSigner.DigestAlgorithm = new Oid(CertificateSigner.GetHashName(hashAlgo));
		cmsSigner.IncludeOption = X509IncludeOption.WholeChain;
		signedCms.ComputeSignature(cmsSigner);
		return signedCms.Encode();
	}

	internal virtual bool TryDecodeCms(byte[] signature, out byte[] pkg)
	{
		pkg = null;
		try
		{
			SignedCms signedCms = new SignedCms();
			signedCms.Decode(signature);
			// The content is copied out before any check, so pkg can be non-null even when the
			// method returns false.
			pkg = signedCms.ContentInfo.Content;
			// Only the signature itself is checked, not the chain; this certificate is offered as
			// an extra store so signers that omit it can still be matched.
			X509Certificate2Collection extraStore = new X509Certificate2Collection(this.GetCertificate());
			signedCms.CheckSignature(extraStore, true);
			foreach (SignerInfo signerInfo in signedCms.SignerInfos)
			{
				// A signer whose embedded certificate has a different thumbprint fails the check;
				// signers with no certificate are not rejected here.
				if (signerInfo.Certificate != null && signerInfo.Certificate.Thumbprint != this.GetCertificate().Thumbprint)
				{
					return false;
				}
			}
			return true;
		}
		catch
		{
		}
		// Decode and signature failures are swallowed by the catch and reported as false.
		return false;
	}

	internal virtual bool Verify(byte[] toSigBlob, byte[] signature, Digest hashAlgo)
	{
		string text = CertificateSigner.GetHashName(hashAlgo);
		bool result;
		if (this.GetCertificate().PublicKey.Key is DSACryptoServiceProvider)
		{
			// The DSA path passes no hash name; only the RSA path uses hashAlgo.
			result = ((DSACryptoServiceProvider)this.GetCertificate().PublicKey.Key).VerifyData(toSigBlob, signature);
		}
		else
		{
			result = ((RSACryptoServiceProvider)this.GetCertificate().PublicKey.Key).VerifyData(toSigBlob, text, signature);
		}
		return result;
	}

	protected static string GetHashName(Digest hashAlgo)
	{
		string result;
		switch (hashAlgo)
		{
		case Digest.SHA1:
			result = StringPool.Lookup(-187695750);
			break;
		case Digest.SHA256:
			result = StringPool.Lookup(-187695793);
			break;
		case Digest.MD5:
			result = StringPool.Lookup(-187695790);
			break;
		// Any other Digest value falls back to the same name as SHA1.
		default:
			result = StringPool.Lookup(-187695750);
			break;
		}
		return result;
	}

	internal virtual string GetPublicKeyXml()
	{
		return this.GetCertificate().PublicKey.Key.ToXmlString(false);
	}

	internal virtual byte[] GetRawData()
	{
		return this.GetCertificate().RawData;
	}

	internal virtual string GetIssuer()
	{
		return this.GetCertificate().Issuer;
	}

	internal virtual string GetSerialNumberHex()
	{
		return new BigNumber2(this.GetCertificate().SerialNumber, 16).ToString();
	}

	internal X509Certificate2 GetCertificateInstance()
	{
		return this.GetCertificate();
	}

	internal virtual SignatureAlgorithm GetKeyAlgorithm()
	{
		// A certificate with no private key also reports Rsa, because the type test fails on null.
		if (this.GetCertificate().PrivateKey is DSACryptoServiceProvider)
		{
			return SignatureAlgorithm.Dsa;
		}
		return SignatureAlgorithm.Rsa;
	}

	internal static byte[] HashAndSign(byte[] pkgBytes, Digest hashAlgo)
	{
		return new CipherAdapter(CertificateSigner.GetHashName(hashAlgo)).Transform(pkgBytes);
	}

	internal static byte[] ComputeStreamHash(Stream stream, Digest hashAlgo)
	{
		// Reads the whole stream from the start, repeating Read until Length bytes are filled.
		byte[] array = new byte[stream.Length];
		// Rewinds first, so the caller's position is ignored; the stream must be seekable.
		stream.Position = 0L;
		if (StreamHelpers.ReadInto(stream, array) != array.Length)
		{
			throw new EndOfStreamException();
		}
		CipherAdapter cipherAdapter = new CipherAdapter(CertificateSigner.GetHashName(hashAlgo));
		return cipherAdapter.Transform(array);
	}

	internal virtual byte[] EncodeOid(string oidString)
	{
		return CryptoConfig.EncodeOID(oidString);
	}

	private X509Certificate2 certificate;

	private byte[] rawData;

	private string password;
}
