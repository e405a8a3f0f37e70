/*
 * Holds one certificate entry: a signing credential plus a label, an expiry, an identifier, a lock
 * id, a description, a payload, a policy and an enabled flag. Each constructor sets the credential
 * in its own way: from an X509Certificate2, from a ready CertificateSigner, or from raw key data
 * and a password through CipherTransform. GetCredential hands that credential out. The Certificate
 * getter reads back through the credential, so it returns a certificate only while a credential is
 * set. GetKeyType and GetFormatCode derive small numeric codes from the lock id and the
 * identifier.
 */
using System;

internal sealed class CertificateEntry
{
	[InternalUse]
	private System.Security.Cryptography.X509Certificates.X509Certificate2 certificate;

	private string label;

	private DateTime validUntil;

	/// <summary>
	/// Guid.Empty counts as no identifier, and GetFormatCode then reports 1.
	/// </summary>
	private Guid identifier = Guid.Empty;

	private string description = string.Empty;

	private byte[] payload;

	private Guid lockId = Guid.Empty;

	/// <summary>
	/// Only the internal signer constructor can start an entry disabled, and no method here changes
	/// the flag afterwards.
	/// </summary>
	private bool enabled = true;

	private CertificateSigner credential;

	private byte[] keyData;

	private string password;

	private Metadata policy;

	/// <summary>
	/// The getter reads from the credential, which the setter rebuilds from the assigned certificate.
	/// </summary>
	[InternalUse]
	public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate
	{
		get
		{
			// Returns null whenever no credential is set, for example after null was assigned to
			// this property.
			if (credential == null)
			{
				return null;
			}
			return credential.GetCertificateInstance();
		}
		set
		{
			certificate = value;
			// Assigning null clears both fields, so the getter then returns null; any other value
			// replaces the credential with a new CertificateSigner.
			credential = value == null ? null : new CertificateSigner(value);
		}
	}

	[InternalUse]
	public CertificateEntry(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, string label, DateTime validUntil)
	{
		this.certificate = certificate;
		this.label = label;
		this.validUntil = validUntil;
		credential = new CertificateSigner(certificate);
	}

	internal CertificateEntry(CertificateSigner signer, string label, DateTime validUntil, bool enabled)
	{
		this.label = label;
		this.validUntil = validUntil;
		this.enabled = enabled;
		credential = signer;
	}

	public CertificateEntry(byte[] keyData, string password, string label, DateTime validUntil)
	{
		this.keyData = keyData;
		this.password = password;
		this.label = label;
		this.validUntil = validUntil;
		// The CipherTransform is stored in the CertificateSigner field, so it must derive from
		// that type; the certificate field stays null on this path.
		credential = new CipherTransform(keyData, password);
	}

	internal CertificateSigner GetCredential()
	{
		return credential;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public DateTime GetValidUntil()
	{
		return validUntil;
	}

	public void SetValidUntil(DateTime value)
	{
		validUntil = value;
	}

	public Guid GetIdentifier()
	{
		return ReadIdentifier();
	}

	public void SetIdentifier(Guid value)
	{
		WriteIdentifier(value);
	}

	internal Guid ReadIdentifier()
	{
		return identifier;
	}

	internal void WriteIdentifier(Guid value)
	{
		identifier = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}

	public byte[] GetPayload()
	{
		return payload;
	}

	public void SetPayload(byte[] value)
	{
		payload = value;
	}

	public Guid GetLockId()
	{
		return ReadLockId();
	}

	public void SetLockId(Guid value)
	{
		WriteLockId(value);
	}

	internal Guid ReadLockId()
	{
		return lockId;
	}

	internal void WriteLockId(Guid value)
	{
		lockId = value;
	}

	/// <summary>
	/// An empty lock id gives 9, a lock id equal to the Guid parsed from the pooled string gives
	/// 29, and any other lock id also gives 9.
	/// </summary>
	internal int GetKeyType()
	{
		if (lockId.Equals(Guid.Empty))
		{
			return 9;
		}
		if (lockId.Equals(new Guid(StringPool.Lookup(-187695663))))
		{
			return 29;
		}
		return 9;
	}

	internal int GetFormatCode()
	{
		// A new entry keeps Guid.Empty and yields 1; after SetIdentifier with a non-empty Guid it
		// yields 2.
		if (identifier.Equals(Guid.Empty))
		{
			return 1;
		}
		return 2;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public Metadata GetPolicy()
	{
		return policy;
	}

	public void SetPolicy(Metadata value)
	{
		policy = value;
	}

	internal void WritePolicy(Metadata value)
	{
		policy = value;
	}
}
