/*
 * Holds an identifier byte string, given directly or derived from the KeyDigest output over a
 * public key's bytes, and exposes it as an ASN.1 octet string. FromObject is the shared entry
 * point that unwraps or converts the various inputs.
 */
using System;

internal class UniqueIdentifier : SerializableBase
{
	private readonly byte[] keyIdentifier;

	public UniqueIdentifier(byte[] encoded)
	{
		if (encoded == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188303197));
		}
		this.keyIdentifier = ByteUtil.Clone(encoded);
	}

	public UniqueIdentifier(ExtensionData publicKeyInfo)
	{
		this.keyIdentifier = UniqueIdentifier.ComputeKeyHash(publicKeyInfo);
	}

	public static UniqueIdentifier FromEncoded(Source source, bool explicitTag)
	{
		return UniqueIdentifier.FromObject(BlobValue.FromObject(source, explicitTag));
	}

	/// <summary>
	/// Checks run in order: an existing instance is returned as is, key info is hashed, an
	/// EffectEntry is unwrapped and retried, null gives null, and anything else goes through
	/// BlobValue.
	/// </summary>
	public static UniqueIdentifier FromObject(object value)
	{
		if (value is UniqueIdentifier)
		{
			return (UniqueIdentifier)value;
		}
		if (value is ExtensionData)
		{
			return new UniqueIdentifier((ExtensionData)value);
		}
		if (value is EffectEntry)
		{
			return UniqueIdentifier.FromObject(EffectEntry.GetContent((EffectEntry)value));
		}
		if (value == null)
		{
			return null;
		}
		return new UniqueIdentifier(BlobValue.FromObject(value));
	}

	public static UniqueIdentifier FromTagged(AlertData extensions)
	{
		return UniqueIdentifier.FromObject(AlertData.GetExtensionValue(extensions, AlertData.SubjectKeyIdentifier));
	}

	public byte[] GetBytes()
	{
		return ByteUtil.Clone(keyIdentifier);
	}

	public override Asn1Object GetIdentity()
	{
		return new AsnOctetString(GetBytes());
	}

	public static UniqueIdentifier FromTemplate(ExtensionData publicKeyInfo)
	{
		return new UniqueIdentifier(publicKeyInfo);
	}

	/// <summary>
	/// Keeps the last 8 digest bytes, then clears the high four bits of the first byte and sets
	/// 0x40, so a first byte of 0xA7 becomes 0x47. Assumes the digest is at least 8 bytes long.
	/// </summary>
	public static UniqueIdentifier CreateRandomId(ExtensionData publicKeyInfo)
	{
		byte[] hash = UniqueIdentifier.ComputeKeyHash(publicKeyInfo);
		byte[] identifier = new byte[8];
		Array.Copy(hash, hash.Length - 8, identifier, 0, identifier.Length);
		identifier[0] &= 15;
		identifier[0] |= 64;
		return new UniqueIdentifier(identifier);
	}

	private static byte[] ComputeKeyHash(ExtensionData publicKeyInfo)
	{
		BlockCipher digest = new KeyDigest();
		byte[] keyData = publicKeyInfo.GetPublicKeyData().GetBytes();
		byte[] hash = new byte[digest.Length()];
		digest.WriteBytes(keyData, 0, keyData.Length);
		digest.CopyTo(hash, 0);
		return hash;
	}
}
