/*
 * Holds one signer record of a signed message and verifies its signature. The constructor reads
 * the signer identifier, algorithms, attribute sets and signature bytes from an ItemInspector.
 * Verify calls DoVerify, which computes the content digest, checks the content-type and
 * message-digest attributes through GetSingleValuedAttribute, and then feeds either the encoded
 * signed attributes or the content into a signature checker. resultDigest is set only inside
 * DoVerify. The attribute tables are built on first use and cached. ReplaceUnsignedAttributes and
 * AddCounterSigners return new instances built from rebuilt signer records.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal sealed class SignedPackage
{
	private CompositeKey signerId;
	private ItemInspector info;
	private Algorithm digestAlgorithm;
	private Algorithm encryptionAlgorithm;
	private readonly AttributeSet2 signedAttributeSet;
	private readonly AttributeSet2 unsignedAttributeSet;
	private ConnectionDefinition content;
	private byte[] signature;
	private ObjectIdentifier contentType;
	/// <summary>
	/// When set, DoVerify takes the digest from this object instead of hashing the content.
	/// </summary>
	private ResourceBase2 digestCalculator;
	private byte[] resultDigest;
	private KeyReader signedAttributeTable;
	private KeyReader unsignedAttributeTable;
	private readonly bool isCounterSignature;
	private static readonly FontLookup lookup = FontLookup.Instance;

	internal SignedPackage(ItemInspector info, ObjectIdentifier contentType, ConnectionDefinition content, ResourceBase2 digestCalculator)
	{
		this.info = info;
		signerId = new CompositeKey();
		this.contentType = contentType;
		// A null content type marks the instance as a counter signature, which changes which
		// attributes DoVerify allows.
		isCounterSignature = contentType == null;
		try
		{
			ImageSource source = info.GetIssuer();
			// When aovx holds, the identifier is the serialized blob. Otherwise two parts are read
			// from the container.
			if (source.aovx())
			{
				BlobValue blob = BlobValue.FromObject(source.aovy());
				signerId.cafb(blob.Serialize());
			}
			else
			{
				ContainerReader reader = ContainerReader.akjz(source.aovy());
				signerId.caer(reader.akjz());
				signerId.caer(reader.akka().abwx());
			}
		}
		catch (IOException)
		{
			throw new ArgumentException(StringPool.Lookup(-188301177));
		}
		digestAlgorithm = info.GetValidity();
		signedAttributeSet = info.GetOptionalLead();
		unsignedAttributeSet = info.GetOptionalTail();
		encryptionAlgorithm = info.GetExtensions();
		signature = info.GetSubject().bjvb();
		this.content = content;
		this.digestCalculator = digestCalculator;
	}

	/// <summary>
	/// The algorithms and signature are read from info again, while the digest and attribute tables
	/// are shared. digestCalculator is not copied, so the copy hashes its content when verifying.
	/// </summary>
	protected SignedPackage(SignedPackage other)
	{
		info = other.info;
		contentType = other.contentType;
		isCounterSignature = other.IsCounterSignature();
		signerId = other.GetSignerId();
		digestAlgorithm = info.GetValidity();
		signedAttributeSet = info.GetOptionalLead();
		unsignedAttributeSet = info.GetOptionalTail();
		encryptionAlgorithm = info.GetExtensions();
		signature = info.GetSubject().bjvb();
		content = other.content;
		resultDigest = other.resultDigest;
		signedAttributeTable = other.signedAttributeTable;
		unsignedAttributeTable = other.unsignedAttributeTable;
	}

	public bool IsCounterSignature()
	{
		return isCounterSignature;
	}

	public ObjectIdentifier GetContentType()
	{
		return contentType;
	}

	public CompositeKey GetSignerId()
	{
		return signerId;
	}

	public int GetVersion()
	{
		return info.GetVersion().abwz();
	}

	public Algorithm GetDigestAlgorithm()
	{
		return digestAlgorithm;
	}

	public string GetDigestAlgOid()
	{
		return digestAlgorithm.GetIdentifier().GetIdentifier();
	}

	public Asn1Object GetDigestAlgParams()
	{
		SerializableBase parameters = digestAlgorithm.GetParameters();
		// Returns null when the algorithm has no parameters.
		if (parameters == null)
		{
			return null;
		}
		return parameters.GetIdentity();
	}

	public byte[] GetContentDigest()
	{
		// resultDigest stays null until DoVerify runs, so this throws before any verification. A
		// clone is returned so callers cannot change the stored digest.
		if (resultDigest == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188300441));
		}
		return (byte[])resultDigest.Clone();
	}

	public Algorithm GetEncryptionAlgorithm()
	{
		return encryptionAlgorithm;
	}

	public string GetEncryptionAlgOid()
	{
		return encryptionAlgorithm.GetIdentifier().GetIdentifier();
	}

	public Asn1Object GetEncryptionAlgParams()
	{
		SerializableBase parameters = encryptionAlgorithm.GetParameters();
		if (parameters == null)
		{
			return null;
		}
		return parameters.GetIdentity();
	}

	public KeyReader GetSignedAttributes()
	{
		// The table is wrapped once and cached. The result stays null when the record has no
		// signed attributes.
		if (signedAttributeSet != null && signedAttributeTable == null)
		{
			signedAttributeTable = new KeyReader(signedAttributeSet);
		}
		return signedAttributeTable;
	}

	public KeyReader GetUnsignedAttributes()
	{
		if (unsignedAttributeSet != null && unsignedAttributeTable == null)
		{
			unsignedAttributeTable = new KeyReader(unsignedAttributeSet);
		}
		return unsignedAttributeTable;
	}

	public byte[] GetSignature()
	{
		return (byte[])signature.Clone();
	}

	/// <summary>
	/// Returns an empty lookup when there are no unsigned attributes. Each value of each
	/// counter-signature attribute becomes a SignedPackage with a null content type. Its digest
	/// source is built from this record's signature bytes under the name mapped from the counter
	/// signer's digest OID.
	/// </summary>
	public ItemLookup GetCounterSignatures()
	{
		KeyReader unsigned = GetUnsignedAttributes();
		if (unsigned == null)
		{
			return new ItemLookup(StreamUtil.CreateListWithCapacity(0));
		}
		IList list = StreamUtil.CreateArrayList();
		foreach (HeaderEntry current in unsigned.wqx(HeaderNames.awwu))
		{
			AttributeSet2 values = current.arjc();
			values.Count();
			foreach (SerializableBase value in values)
			{
				ItemInspector signerInfo = ItemInspector.GetInstance(value.GetIdentity());
				string text = FontLookup.Instance.MapName(signerInfo.GetValidity().GetIdentifier().GetIdentifier());
				list.Add(new SignedPackage(signerInfo, null, null, new ProtectedResource(text, GetSignature())));
			}
		}
		return new ItemLookup(list);
	}

	public byte[] GetEncodedSignedAttributes()
	{
		if (signedAttributeSet != null)
		{
			return signedAttributeSet.SerializeAs(StringPool.Lookup(-188219456));
		}
		return null;
	}

	/// <summary>
	/// Runs four stages in order: pick a signature checker, compute the content digest, check the
	/// content-type, message-digest and counter-signature attribute rules, and verify the signature
	/// bytes.
	/// </summary>
	private bool DoVerify(FlaggedEquatable key)
	{
		string digestName = lookup.MapName(GetDigestAlgOid());
		BlockCipher digest = lookup.LoadFontWithFallback(digestName);
		ObjectIdentifier sigAlgOid = encryptionAlgorithm.GetIdentifier();
		SerializableBase sigParams = encryptionAlgorithm.GetParameters();
		ByteSink sig;
		// This algorithm requires parameters. The first identifier in the parameters must equal
		// the digest algorithm, the second must equal ResourceKeys.aimu, the salt length comes
		// from the parameters, and the last field must be 1 after truncation to a byte. Any
		// failure, including these checks, is wrapped again in a PackageException.
		if (sigAlgOid.Equals(ResourceKeys.ResourceKey011))
		{
			if (sigParams == null)
			{
				throw new PackageException(StringPool.Lookup(-188300459));
			}
			try
			{
				TextStyle4 pss = TextStyle4.FromObject(sigParams.GetIdentity());
				if (!pss.GetShadowColor().GetIdentifier().Equals(digestAlgorithm.GetIdentifier()))
				{
					throw new PackageException(StringPool.Lookup(-188300536));
				}
				if (!pss.GetHighlightColor().GetIdentifier().Equals(ResourceKeys.aimu))
				{
					throw new PackageException(StringPool.Lookup(-188300333));
				}
				BlockCipher pssDigest = Decryptor.azak(pss.GetShadowColor().GetIdentifier());
				int saltLength = pss.GetShadowSize().abwz();
				if ((byte)pss.GetHighlightSize().abwz() != 1)
				{
					throw new PackageException(StringPool.Lookup(-188300393));
				}
				sig = new SignatureValidator(new RsaKeyMaterial(), pssDigest, saltLength);
			}
			catch (Exception ex)
			{
				throw new PackageException(StringPool.Lookup(-188300719), ex);
			}
		}
		else
		{
			// The checker name joins the mapped digest name, a separator and the reverse name of
			// the encryption OID.
			string algorithm = digestName + StringPool.Lookup(-188291660) + lookup.GetReverseName(GetEncryptionAlgOid());
			sig = lookup.LoadEncoding(algorithm);
		}
		try
		{
			if (digestCalculator != null)
			{
				resultDigest = digestCalculator.GetResourceBytes();
			}
			else
			{
				// With neither content nor signed attributes there is nothing to hash, so this
				// throws. With signed attributes but no content, the digest is taken from the
				// untouched digest object.
				if (content != null)
				{
					content.pvy(new BufferStreamAdapter(digest));
				}
				else if (signedAttributeSet == null)
				{
					throw new PackageException(StringPool.Lookup(-188300787));
				}
				resultDigest = Decryptor.azak(digest);
			}
		}
		catch (IOException innerException)
		{
			throw new PackageException(StringPool.Lookup(-188300600), innerException);
		}
		Asn1Object contentTypeValue = GetSingleValuedAttribute(HeaderNames.awwr, StringPool.Lookup(-187845026));
		if (contentTypeValue == null)
		{
			// A missing content type is allowed only for counter signatures or when there are no
			// signed attributes. A present one is rejected on counter signatures and must
			// otherwise be an ObjectIdentifier equal to contentType.
			if (!isCounterSignature && signedAttributeSet != null)
			{
				throw new PackageException(StringPool.Lookup(-188300665));
			}
		}
		else
		{
			if (isCounterSignature)
			{
				throw new PackageException(StringPool.Lookup(-188299989));
			}
			if (!(contentTypeValue is ObjectIdentifier))
			{
				throw new PackageException(StringPool.Lookup(-188299818));
			}
			if (!((ObjectIdentifier)contentTypeValue).Equals(contentType))
			{
				throw new PackageException(StringPool.Lookup(-188299879));
			}
		}
		Asn1Object digestValue = GetSingleValuedAttribute(HeaderNames.awws, StringPool.Lookup(-188300194));
		if (digestValue == null)
		{
			// The message digest is required whenever signed attributes exist, and it must be a
			// BlobValue whose bytes match resultDigest.
			if (signedAttributeSet != null)
			{
				throw new PackageException(StringPool.Lookup(-188300235));
			}
		}
		else
		{
			if (!(digestValue is BlobValue))
			{
				throw new PackageException(StringPool.Lookup(-188300071));
			}
			BlobValue expected = (BlobValue)digestValue;
			if (!ByteUtil.mha(resultDigest, expected.bjvb()))
			{
				throw new PackageException(StringPool.Lookup(-188299417));
			}
		}
		KeyReader signedTable = GetSignedAttributes();
		// Counter signatures may not appear among the signed attributes, and each unsigned
		// counter-signature attribute must carry at least one value.
		if (signedTable != null && signedTable.wqx(HeaderNames.awwu).xgz() > 0)
		{
			throw new PackageException(StringPool.Lookup(-188299486));
		}
		KeyReader unsignedTable = GetUnsignedAttributes();
		if (unsignedTable != null)
		{
			foreach (HeaderEntry current in unsignedTable.wqx(HeaderNames.awwu))
			{
				if (current.arjc().Count() < 1)
				{
					throw new PackageException(StringPool.Lookup(-188299284));
				}
			}
		}
		bool result;
		try
		{
			sig.Configure(false, key);
			// Without signed attributes, a precomputed digest is checked directly by VerifyDigest,
			// and otherwise the content is streamed into the checker. With signed attributes, only
			// their encoding is signed.
			if (signedAttributeSet == null)
			{
				if (digestCalculator != null)
				{
					return VerifyDigest(resultDigest, key, GetSignature());
				}
				if (content != null)
				{
					try
					{
						content.pvy(new ByteSinkAdapter(sig));
					}
					catch (ack ex)
					{
						throw new csk(StringPool.Lookup(-188299344) + ex);
					}
				}
			}
			else
			{
				byte[] encoded = GetEncodedSignedAttributes();
				sig.AppendBytes(encoded, 0, encoded.Length);
			}
			result = sig.Verify(GetSignature());
		}
		catch (CryptoException innerException)
		{
			throw new PackageException(StringPool.Lookup(-188299382), innerException);
		}
		catch (IOException innerException2)
		{
			throw new PackageException(StringPool.Lookup(-188300600), innerException2);
		}
		catch (ack innerException3)
		{
			throw new PackageException(StringPool.Lookup(-188299705) + innerException3.Message, innerException3);
		}
		return result;
	}

	private bool IsNullParameters(SerializableBase parameters)
	{
		// A DescribedBase instance counts the same as absent parameters.
		if (parameters is DescribedBase)
		{
			return true;
		}
		return parameters == null;
	}

	private EnvelopedData ParseDigestInfo(byte[] encoding)
	{
		// Rejects input whose first byte is not 48. Re-serializing and comparing lengths rejects
		// trailing bytes or any encoding whose serialized form has a different length.
		if (encoding[0] != 48)
		{
			throw new IOException(StringPool.Lookup(-188299733));
		}
		EnvelopedData digestInfo = EnvelopedData.Create(Asn1Object.ageq(encoding));
		int length = digestInfo.Serialize().Length;
		byte[] array = encoding;
		if (length != array.Length)
		{
			throw new PackageException(StringPool.Lookup(-188299768));
		}
		return digestInfo;
	}

	/// <summary>
	/// Used only when there are no signed attributes and the digest was precomputed. The first
	/// scheme decrypts the signature, then requires a matching digest algorithm, absent parameters
	/// and equal hash bytes. The second feeds the digest straight into a checker. Any other scheme
	/// name throws.
	/// </summary>
	private bool VerifyDigest(byte[] digest, FlaggedEquatable key, byte[] signatureBytes)
	{
		string text = lookup.GetReverseName(GetEncryptionAlgOid());
		try
		{
			if (text.Equals(StringPool.Lookup(-188291616)))
			{
				BlockCipher4 cipher = AlgorithmRegistry2.bagf.LoadDocument(StringPool.Lookup(-188285753));
				cipher.mjs(false, key);
				byte[] array = cipher.mjt(signatureBytes);
				EnvelopedData digestInfo = ParseDigestInfo(array);
				if (!digestInfo.GetKeyInfo().GetIdentifier().Equals(digestAlgorithm.GetIdentifier()))
				{
					return false;
				}
				if (!IsNullParameters(digestInfo.GetKeyInfo().GetParameters()))
				{
					return false;
				}
				byte[] signedHash = digestInfo.GetPayload();
				return ByteUtil.mhc(digest, signedHash);
			}
			if (text.Equals(StringPool.Lookup(-188291606)))
			{
				ByteSink sink = CipherFactory3.bfve(StringPool.Lookup(-188285296));
				sink.Configure(false, key);
				sink.AppendBytes(digest, 0, digest.Length);
				return sink.Verify(signatureBytes);
			}
			throw new PackageException(StringPool.Lookup(-188288670) + text + StringPool.Lookup(-188288644));
		}
		catch (PayloadFormatException ex)
		{
			throw ex;
		}
		catch (AppException ex2)
		{
			throw new PackageException(StringPool.Lookup(-188299538) + ex2, ex2);
		}
		catch (IOException ex3)
		{
			throw new PackageException(StringPool.Lookup(-188299561) + ex3, ex3);
		}
	}

	public bool Verify(FlaggedEquatable key)
	{
		// Keys whose flag is set are rejected before any work.
		if (key.GetFlag())
		{
			throw new ArgumentException(StringPool.Lookup(-188285872), StringPool.Lookup(-188299598));
		}
		// The signing time is not used here, but reading it still enforces the single-value rules
		// and throws on a malformed time.
		TimeValue signingTime = GetSigningTime();
		return DoVerify(key);
	}

	public bool Verify(CertificateData certificate)
	{
		TimeValue signingTime = GetSigningTime();
		if (signingTime != null)
		{
			// When a signing time exists, the certificate is validated at that time before its key
			// is used.
			certificate.ValidateAt(signingTime.aedo());
		}
		return DoVerify(certificate.GetSharedRecord());
	}

	public ItemInspector ToSignerInfo()
	{
		return info;
	}

	/// <summary>
	/// Throws if the attribute appears among the unsigned attributes. Returns null when there are
	/// no signed attributes or no such attribute. Returns the value only when exactly one attribute
	/// carries exactly one value, and throws otherwise.
	/// </summary>
	private Asn1Object GetSingleValuedAttribute(ObjectIdentifier attributeType, string printableName)
	{
		KeyReader unsigned = GetUnsignedAttributes();
		if (unsigned != null && unsigned.wqx(attributeType).xgz() > 0)
		{
			throw new PackageException(StringPool.Lookup(-188299641) + printableName + StringPool.Lookup(-188299640));
		}
		KeyReader signed = GetSignedAttributes();
		if (signed == null)
		{
			return null;
		}
		ElementCollection entries = signed.wqx(attributeType);
		int count = entries.xgz();
		switch (count)
		{
		case 0:
			return null;
		case 1:
		{
			AttributeSet2 values = ((HeaderEntry)entries[0]).arjc();
			if (values.Count() != 1)
			{
				throw new PackageException(StringPool.Lookup(-188294843) + printableName + StringPool.Lookup(-188294836));
			}
			return values[0].GetIdentity();
		}
		default:
			throw new PackageException(StringPool.Lookup(-188294856) + printableName + StringPool.Lookup(-188294703));
		}
	}

	private TimeValue GetSigningTime()
	{
		Asn1Object value = GetSingleValuedAttribute(HeaderNames.awwt, StringPool.Lookup(-188294752));
		if (value == null)
		{
			return null;
		}
		try
		{
			// An ArgumentException from the time conversion is reported as a PackageException.
			return TimeValue.aedn(value);
		}
		catch (ArgumentException)
		{
			throw new PackageException(StringPool.Lookup(-188294723));
		}
	}

	public static SignedPackage ReplaceUnsignedAttributes(SignedPackage signer, KeyReader unsignedAttributes)
	{
		ItemInspector signerInfo = signer.info;
		AttributeSet2 attributes = null;
		// A null table removes the unsigned attributes. Every other field of the signer record is
		// copied unchanged.
		if (unsignedAttributes != null)
		{
			attributes = new RecordList(unsignedAttributes.wqy());
		}
		return new SignedPackage(new ItemInspector(signerInfo.GetIssuer(), signerInfo.GetValidity(), signerInfo.GetOptionalLead(), signerInfo.GetExtensions(), signerInfo.GetSubject(), attributes), signer.contentType, signer.content, null);
	}

	/// <summary>
	/// Keeps any existing unsigned attributes and appends one new counter-signature attribute
	/// holding the records of all given signers. The returned instance has no digestCalculator.
	/// </summary>
	public static SignedPackage AddCounterSigners(SignedPackage signer, ItemLookup counterSigners)
	{
		ItemInspector signerInfo = signer.info;
		ElementCollection attributes;
		KeyReader unsigned = signer.GetUnsignedAttributes();
		if (unsigned != null)
		{
			attributes = unsigned.wqy();
		}
		else
		{
			attributes = new ElementCollection();
		}
		ElementCollection signers = new ElementCollection();
		foreach (SignedPackage current in counterSigners.GetAllItems())
		{
			signers.xgz(current.ToSignerInfo());
		}
		attributes.xgz(new HeaderEntry(HeaderNames.awwu, new RecordList(signers)));
		return new SignedPackage(new ItemInspector(signerInfo.GetIssuer(), signerInfo.GetValidity(), signerInfo.GetOptionalLead(), signerInfo.GetExtensions(), signerInfo.GetSubject(), new RecordList(attributes)), signer.contentType, signer.content, null);
	}
}
