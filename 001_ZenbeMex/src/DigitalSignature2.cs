/*
 * Wraps a parsed certificate structure and exposes its fields, validity window, extensions and
 * signature checks. The constructor decodes the binding parameters, the timestamp constraint and
 * the key-usage bits at once, and turns any failure into CertificateParsingException. Extension
 * lookups go through FindEntry. The verify methods either build a verifier from a key or resolve
 * one through an IResolver, then check the signature bits. Equals and GetHashCode compare the
 * encoded form read through the content result, and they use a cached hash and the signature bits
 * as shortcuts.
 */
using System;
using System.IO;

internal sealed partial class DigitalSignature2 : StyleNameProvider
{
	/// <summary>
	/// Never null after the public constructors, which reject a null structure.
	/// </summary>
	private readonly ConfigEnvelope mInfo;
	/// <summary>
	/// Encoded binding parameters, or null when the binding has none.
	/// </summary>
	private readonly byte[] mParameters;
	/// <summary>
	/// Null when the certificate carries no timestamp extension.
	/// </summary>
	private readonly ConstraintInfo mTimestampInfo;
	/// <summary>
	/// Null when there is no key-usage extension; otherwise it holds at least 9 entries.
	/// </summary>
	private readonly bool[] mKeyUsage;
	
	private string mSignerName;
	private AsymmetricKey mSignerKey;

	private DigitalSignature2.ContentResult mContentResult;

	/// <summary>
	/// Hash cache for GetHashCode. The flag is written after the hash, and both fields are
	/// volatile, so a reader that sees the flag set also sees the hash.
	/// </summary>
	private volatile bool mHashSet;
	private volatile int mHash;

	protected DigitalSignature2()
	{
	}
	
	/// <param name="encodedData">Encoded certificate data.</param>
	public DigitalSignature2(byte[] encodedData)
		: this(ConfigEnvelope.GetInstance((object)encodedData))
	{
	}

	/// <param name="info">Certificate structure.</param>
	public DigitalSignature2(ConfigEnvelope info)
	{
		if (info == null)
			throw new ArgumentNullException(StringTable.Get(1246205394));
	
		this.mInfo = info;

		try
		{
			DocumentHandleBase parameters = info.GetBinding().GetParameters();

			// The null-conditional call leaves mParameters null instead of throwing when the
			// binding has no parameters.
			mParameters = parameters?.ToByteArray(StringTable.Get(1246006018));
		}
		catch (Exception ex)
		{
			throw new CertificateParsingException(StringTable.Get(1246205391) + ex);
		}

		try
		{
			Asn1Factory timestampValue = FindEntry(Annotation2.TimestampKey);

			if (timestampValue != null)
				this.mTimestampInfo = ConstraintInfo.FromObject((object)CertificateEncoder.Decode(timestampValue));
		}
		catch (Exception ex)
		{
			throw new CertificateParsingException(StringTable.Get(1246205346) + ex);
		}
		
		try
		{
			Asn1Factory usageValue = FindEntry(Annotation2.KeyUsageKey);

			if (usageValue != null)
			{
				CategoryFilter bits = CategoryFilter.FromObject((object)CertificateEncoder.Decode(usageValue));
				byte[] bytes = bits.GetBytes();

				// The usable bit count is the total bit count minus the padding bits. Example: one
				// byte 0xA0 with 5 pad bits gives 3 bits.
				int lengthInBits = bytes.Length * 8 - bits.GetPadBits();

				// The array is padded to at least 9 flags. In the example above the entries are
				// true, false, true, followed by six false entries.
				mKeyUsage = new bool[lengthInBits < 9 ? 9 : lengthInBits];
				for (int i = 0; i != lengthInBits; i++)
					mKeyUsage[i] = (bytes[i / 8] & 0x80 >> i % 8) != 0;
			}
			else
			{
				mKeyUsage = null;
			}
		}
		catch (Exception ex)
		{
			throw new CertificateParsingException(StringTable.Get(1246205304) + ex);
		}
	}
	
	/// <summary>
	/// Returns the underlying certificate structure.
	/// </summary>
	public ConfigEnvelope GetSignedData()
	{
		return mInfo;
	}

	/// <summary>
	/// Returns true if the certificate is valid at the current time (DateTime.UtcNow).
	/// </summary>
	public bool IsValidNow()
	{
		return IsValidAt(DateTime.UtcNow);
	}

	/// <summary>
	/// Returns true if the certificate is valid at the specified time.
	/// </summary>
	/// <param name="timestamp">Time for checking.</param>
	public bool IsValidAt(DateTime timestamp)
	{
		// Both ends are inclusive, so a time equal to NotBefore or NotAfter counts as valid.
		return !(timestamp.CompareTo(GetNotBefore()) < 0 || timestamp.CompareTo(GetNotAfter()) > 0);
	}

	/// <summary>
	/// Checks that the current time (DateTime.UtcNow) is between the start and end of validity.
	/// Throws an exception if the certificate is not valid.
	/// </summary>
	public void CheckValidityNow()
	{
		CheckValidityAt(DateTime.UtcNow);
	}

	/// <summary>
	/// Checks that the specified time is between the start and end of validity.
	/// Throws an exception if the certificate is not valid.
	/// </summary>
	public void CheckValidityAt(DateTime timestamp)
	{
		// The end of validity is checked first, so a time after NotAfter always raises the expired
		// exception. A time before NotBefore raises a RenderingException.
		if (timestamp.CompareTo(GetNotAfter()) > 0)
		{
			throw new CertificateExpiredException(StringTable.Get(1246205278) + mInfo.GetEndTime());
		}
		if (timestamp.CompareTo(GetNotBefore()) < 0)
		{
			throw new RenderingException(StringTable.Get(1246205240) + mInfo.GetStartTime());
		}
	}

	public int GetVersion()
	{
		return mInfo.GetVersionNumber();
	}

	public BigNumber2 GetCertificateInfo()
	{
		return mInfo.GetSerialNumber().GetValue();
	}

	public ExpressionNode GetHashAlgorithm()
	{
		return mInfo.GetIssuer();
	}

	public ExpressionNode GetSignatureAlgorithm()
	{
		return mInfo.GetSubject();
	}

	public DateTime GetNotBefore()
	{
		return mInfo.GetStartTime().ToDateTime();
	}

	public DateTime GetNotAfter()
	{
		return mInfo.GetEndTime().ToDateTime();
	}

	public ConfigSource2 GetCertificate()
	{
		return mInfo.GetSource();
	}

	public byte[] GetCertificateData()
	{
		return mInfo.GetSource().TryToByteArray();
	}

	public byte[] GetSignatureBytes()
	{
		return mInfo.GetSignatureData();
	}

	public string GetSignerSubject()
	{
		return mInfo.GetBinding().GetAlgorithm().DottedValue();
	}

	public byte[] GetContentCopy()
	{
		return ByteUtil.Clone(mParameters);
	}

	public Binding GetContentInfo()
	{
		return mInfo.GetBinding();
	}

	public CategoryFilter GetSignedAttributes()
	{
		return mInfo.GetIssuerId();
	}

	public CategoryFilter GetUnsignedAttributes()
	{
		return mInfo.GetSubjectId();
	}

	public bool[] GetKeyUsage()
	{
		return ByteUtil.Clone(mKeyUsage);
	}

	/// <summary>
	/// Returns null when the extension is absent. Otherwise each element of the decoded sequence
	/// becomes one key, and a decoding failure is rethrown as CertificateParsingException with the
	/// cause attached.
	/// </summary>
	public System.Collections.Generic.IList<ItemKey2> GetCertificateChain()
	{
		Asn1Factory value = FindEntry(Annotation2.ChainKey);
		if (value == null)
			return null;
		try
		{
			ValueList2 sequence = ValueList2.FromObject((object)CertificateEncoder.Decode(value));
			System.Collections.Generic.List<ItemKey2> keys = new System.Collections.Generic.List<ItemKey2>();
			foreach (DocumentHandleBase element in sequence)
				keys.Add(ItemKey2.FromObject(element));
			return keys;
		}
		catch (Exception ex)
		{
			throw new CertificateParsingException(StringTable.Get(1246205213), ex);
		}
	}

	/// <summary>
	/// Returns -1 when there is no constraint or it is not enabled, Int32.MaxValue when it has no
	/// limit, and the limit itself otherwise.
	/// </summary>
	public int GetTimestampLifetime()
	{
		if (mTimestampInfo == null || !mTimestampInfo.IsEnabled())
			return -1;
		IntegerValue limit = mTimestampInfo.GetLimit();
		if (limit == null)
			return Int32.MaxValue;
		return limit.GetIntValue();
	}
	
	public ChoiceBeta GetSigningAttributes()
	{
		return GetAttribute(Annotation2.SigningKey);
	}
	
	public ChoiceBeta GetAuthenticationAttributes()
	{
		return GetAttribute(Annotation2.AuthenticationKey);
	}

	public System.Collections.Generic.IList<System.Collections.Generic.IList<object>> GetSigningAttributeValues()
	{
		return ReadAttributeValues(Annotation2.SigningKey);
	}
	
	public System.Collections.Generic.IList<System.Collections.Generic.IList<object>> GetAuthenticationAttributeValues()
	{
		return ReadAttributeValues(Annotation2.AuthenticationKey);
	}
	
	/// <summary>
	/// Returns null when the extension is absent; otherwise the entry is decoded into a set of
	/// general names.
	/// </summary>
	protected ChoiceBeta GetAttribute(ItemKey2 key)
	{
		Asn1Factory value = FindEntry(key);
		if (value == null)
			return null;
		return ChoiceBeta.FromObject((object)CertificateEncoder.Decode(value));
	}
	
	/// <summary>
	/// Each name becomes a two-item list: its tag, then a value whose form depends on the tag,
	/// following the GeneralName choice numbering. Tags 0, 3 and 5 give encoded bytes, tag 4 a name
	/// string, tags 1, 2 and 6 a plain string, tag 8 a dotted identifier, and tag 7 an IP address
	/// string built from the octets, so 4 octets give a dotted IPv4 text. Any other tag throws
	/// IOException.
	/// </summary>
	protected System.Collections.Generic.IList<System.Collections.Generic.IList<object>> ReadAttributeValues(ItemKey2 key)
	{
		System.Collections.Generic.List<object> list;
		ChoiceBeta names = GetAttribute(key);
		if (names == null)
			return null;
		GeneralName[] items = names.GetNames();
		System.Collections.Generic.List<System.Collections.Generic.IList<object>> array = new System.Collections.Generic.List<System.Collections.Generic.IList<object>>(items.Length);
		foreach (GeneralName item in items)
		{
			list = new System.Collections.Generic.List<object>(2);
			list.Add(item.GetTagNo());
			int type = item.GetTagNo();
			switch(type)
			{
				case 0:
				case 3:
				case 5:
					list.Add(item.ToByteArray());
					break;
				case 4:
					list.Add(ExpressionNode.FromObject(item.GetValue()).ToString());
					break;
				case 1:
				case 2:
				case 6:
					list.Add(((IStringName)item.GetValue()).Name());
					break;
				case 8:
					list.Add(ItemKey2.FromObject(item.GetValue()).DottedValue());
					break;
				case 7:
					System.Net.IPAddress address = new System.Net.IPAddress(Asn1Factory.FromObject(item.GetValue()).GetOctets());
					list.Add(address.ToString());
					break;
				default:
					throw new IOException(StringTable.Get(1246205153) + item.GetTagNo());
			}
			array.Add(list);
		}
		return array;
	}

	/// <summary>
	/// Extensions are returned only for version 3 and later; earlier versions report none.
	/// </summary>
	protected override Annotation2 GetStyleSheet()
	{
		if (mInfo.GetVersionNumber() < 3)
			return null;

		return mInfo.GetExtensions();
	}

	public ExpressionItem GetRevocationData()
	{
		return mInfo.GetKeyInfo();
	}

	public byte[] GetHashBytes()
	{
		return ByteUtil.Clone(GetContentResult().GetEncoded());
	}

	/// <summary>
	/// When both objects have a cached hash, differing hashes decide the result early. When either
	/// object lacks a content result, differing signature bits decide it early. Otherwise the
	/// objects are equal only if both encodings can be read and match byte for byte.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (this == obj) return true;

		DigitalSignature2 other = obj as DigitalSignature2;
		if (other == null)
			return false;

		if (mHashSet && other.mHashSet)
		{
			if (mHash != other.mHash)
				return false;
		}
		else if (this.mContentResult == null || other.mContentResult == null)
		{
			CategoryFilter signature = mInfo.GetSignatureBits();

			if (signature != null && !signature.IsSame(other.mInfo.GetSignatureBits()))
				return false;
		}

		byte[] myEncoded = GetContentResult().TryGetEncoded();
		byte[] otherEncoded = other.GetContentResult().TryGetEncoded();
		if (myEncoded != null && otherEncoded != null && ByteUtil.AreEqual(myEncoded, otherEncoded))
			return true;

		return false;
	}

	/// <summary>
	/// The hash of the encoded form is computed on the first call and reused after that.
	/// </summary>
	public override int GetHashCode()
	{
		if(!mHashSet)
		{
			byte[] data = GetContentResult().TryGetEncoded();

			mHash = ByteUtil.ComputeHash(data);
			mHashSet = true;
		}

		return mHash;
	}

	public override string ToString()
	{
		System.Text.StringBuilder str = new System.Text.StringBuilder(StringTable.Get(1246205130));

		str.Append(GetVersion()).AppendLine();
		str.Append(StringTable.Get(1246205108)).Append(GetCertificateInfo()).AppendLine();
		str.Append(StringTable.Get(1246205078)).Append(GetHashAlgorithm()).AppendLine();
		str.Append(StringTable.Get(1246205040)).Append(GetNotBefore()).AppendLine();
		str.Append(StringTable.Get(1246205010)).Append(GetNotAfter()).AppendLine();
		str.Append(StringTable.Get(1246204988)).Append(GetSignatureAlgorithm()).AppendLine();
		str.Append(StringTable.Get(1246204958)).Append(GetKeyAlgorithm()).AppendLine();
		str.Append(StringTable.Get(1246202872)).Append(GetSignatureName()).AppendLine();

		byte[] signature = GetSignatureBytes();
		
		// The signature is printed 20 bytes per row. Example: a 50-byte signature gives rows for
		// bytes 0–19, 20–39 and a final 10-byte row for bytes 40–49.
		str.Append(StringTable.Get(1246202842)).AppendLine(HexCodec.ToHexSegment(signature, 0, 20));
		for (int i = 20; i < signature.Length; i += 20)
		{
			int length = Math.Min(20, signature.Length - i);

			str.Append(StringTable.Get(1246202820)).AppendLine(HexCodec.ToHexSegment(signature, i, length));
		}

		Annotation2 extensions = mInfo.GetExtensions();

		if (extensions != null)
		{
			System.Collections.Generic.IEnumerator<ItemKey2> keys = extensions.GetExtensionKeys().GetEnumerator();

			bool more = keys.MoveNext();
			if (more)
				str.AppendLine(StringTable.Get(1246202790));

			// Each extension gets a line with its flag and decoded value. A failure while decoding
			// one extension is caught and replaced by fixed text, so the rest of the dump is still
			// written.
			while (more)
			{
				ItemKey2 key = keys.Current;
				CacheKey extension = extensions.GetExtension(key);

				// An extension with no target still ends its line, but prints nothing else.
				if (extension.GetTarget() != null)
				{
					Asn1Object value = CertificateEncoder.Decode(extension.GetTarget());
					str.Append(StringTable.Get(1246202765)).Append(extension.IsInverted()).Append(StringTable.Get(1247419626));

					try
					{
						if (key.IsSame(Annotation2.TimestampKey))
						{
							str.Append(ConstraintInfo.FromObject((object)value));
						}
						else if (key.IsSame(Annotation2.KeyUsageKey))
						{
							str.Append(KeyUsageInfo.FromObject((object)value));
						}
						else if (key.IsSame(PkcsObjectIds.CertificateTypeId))
						{
							str.Append(new ByteIdentifier((CategoryFilter)value));
						}
						else if (key.IsSame(PkcsObjectIds.RevocationUrlId))
						{
							str.Append(new UrlEntry((DerIA5String)value));
						}
						else if (key.IsSame(PkcsObjectIds.PolicyUrlId))
						{
							str.Append(new PolicyEntry((DerIA5String)value));
						}
						else
						{
							str.Append(key.DottedValue());
							str.Append(StringTable.Get(1246202726)).Append(StructureDumper.Dump((DocumentHandleBase)value));
						}
					}
					catch (Exception)
					{
						str.Append(key.DottedValue());
						str.Append(StringTable.Get(1246202726)).Append(StringTable.Get(1246202710));
					}
				}
					
				str.AppendLine();
				more = keys.MoveNext();
			}
		}

		return str.ToString();
	}

	/// <summary>
	/// Builds a verifier from the binding and the given key; VerifyChain then checks the bindings
	/// and the signature.
	/// </summary>
	public bool VerifySigner(AsymmetricKey key)
	{
		return VerifyChain(new SignerChunkHolder(mInfo.GetBinding(), key));
	}

	public bool VerifyWithPolicy(IResolver resolver)
	{
		return VerifyChain(resolver.Resolve(mInfo.GetBinding()));
	}

	public bool VerifyCertificate(AsymmetricKey key)
	{
		return VerifyCertificateWithPolicy(new KeyResolver(key));
	}

	/// <summary>
	/// Rebuilds the signed sequence from the source's data handle. It keeps every element except
	/// index 2 and the last one, then appends the extensions under explicit tag 3. Example: with 5
	/// elements, indices 0, 1 and 3 are kept before the tag is added.
	/// </summary>
	public bool VerifyCertificateWithPolicy(IResolver resolver)
	{
		ConfigSource2 source = mInfo.GetSource();
		Annotation2 extensions = source.GetExtensions();
		AlgorithmDescriptor descriptor = AlgorithmDescriptor.FromAnnotation(extensions);
		BinaryHolder holder = BinaryHolder.FromSource(extensions);
		IChunkHolder verifier = resolver.Resolve(descriptor.GetAlgorithm());

		ValueList2 values = ValueList2.FromObject((object)source.GetDataHandle());
		ItemList items = new ItemList();
		for (int i = 0; i < values.Count - 1; i++)
		{
			if (i != 2)
				items.Add(values[i]);
		}
		items.Add(new ExplicitTag(true, 3, (DocumentHandleBase)extensions.GetEncodable()));

		return LookupHelpers.Verify(verifier, new ItemList2(items), holder.GetValue());
	}

	public void AssertSigner(AsymmetricKey key)
	{
		RequireVerified(new SignerChunkHolder(mInfo.GetBinding(), key));
	}

	public void AssertWithPolicy(IResolver resolver)
	{
		RequireVerified(resolver.Resolve(mInfo.GetBinding()));
	}

	/// <summary>
	/// Throws instead of returning false when certificate verification fails.
	/// </summary>
	public void RequireValid(IResolver resolver)
	{
		if (!VerifyCertificateWithPolicy(resolver))
		{
			throw new DocumentException3(StringTable.Get(1246202690));
		}
	}

	protected void RequireVerified(IChunkHolder verifier)
	{
		if (!VerifyChain(verifier))
		{
			throw new DocumentException3(StringTable.Get(1246202629));
		}
	}

	/// <summary>
	/// Throws DocumentException2 when the envelope binding and the source binding are not
	/// equivalent; the signature is checked only after they match.
	/// </summary>
	protected bool VerifyChain(IChunkHolder verifier)
	{
		ConfigSource2 source = mInfo.GetSource();
		if (!LookupHelpers.AreEquivalent(mInfo.GetBinding(), source.GetBinding()))
			throw new DocumentException2(StringTable.Get(1246202572));

		return LookupHelpers.Verify(verifier, source, mInfo.GetSignatureBits());
	}

	internal byte[] GetRawHash()
	{
		return GetContentResult().GetEncoded();
	}

	/// <summary>
	/// An IOException while encoding is stored in the result instead of being thrown; any other
	/// exception propagates.
	/// </summary>
	private static ContentResult CreateContentResult(ConfigEnvelope info)
	{
		byte[] encoded = null;

		ConversionException2 failure = null;

		try
		{
			encoded = info.ToByteArray(StringTable.Get(1246006018));
		}
		catch (IOException ex)
		{
			failure = new ConversionException2(StringTable.Get(1246202511), ex);
		}

		return new ContentResult(encoded, failure);
	}

	/// <summary>
	/// Builds a key from the certificate's key info through SignerKeyFactory.
	/// </summary>
	private static AsymmetricKey CreateSignerKey(ConfigEnvelope info)
	{
		return SignerKeyFactory.CreateKey(info.GetKeyInfo());
	}
	
	/// <summary>
	/// Holds the result of reading the encoded form: the bytes or the failure.
	/// </summary>
	private sealed class ContentResult
	{
		/// <summary>
		/// Encoded bytes.
		/// </summary>
		private readonly byte[] mEncoded;
		/// <summary>
		/// Failure that may arise (IOException).
		/// </summary>
		private readonly ConversionException2 mException;
		
		/// <summary>
		/// CreateContentResult passes either the encoded bytes with no failure, or null bytes
		/// together with the failure.
		/// </summary>
		internal ContentResult(byte[] encoded, ConversionException2 exception)
		{
			this.mEncoded = encoded;
			this.mException = exception;
		}
	}
}
