/*
 * Wraps a Converter3 record and reads out its version, issuer, update times, signed part,
 * signature bytes, algorithm and list of entries. The constructor caches a description of the
 * algorithm, the encoded algorithm parameters and an indirect flag taken from the
 * distribution-point extension, and every entry built later receives that flag. Entries form a
 * chain in which each one is handed the value cached by the one before it, starting from the
 * issuer. WriteTo pushes the signed part through a stream from the caller's resolver and checks
 * the outcome against the stored signature bytes.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class DatedEntry : ResourceAccessorBase
{
	private readonly Converter3 content;
	
	private readonly String algorithmName;
	
	private readonly byte[] algorithmParameters;
	
	private readonly bool isIndirect;
	
	/// <summary>
	/// hashValid and hashValue cache content's hash code for GetHashCode and Equals.
	/// </summary>
	private volatile bool hashValid;
	
	private volatile int hashValue;
	public DatedEntry(Converter3 source)
	{
		content = source;
		// Any failure here, including one in ComputeAuthorityFlag, is rethrown as ConvertError
		// with the original exception's text appended.
		try
		{
			algorithmName = TypeNameHelper.DescribeType(source.GetAlgorithm());
			if (source.GetAlgorithm().GetParameters() != null)
			{
				algorithmParameters = source.GetAlgorithm().GetParameters().TrySerialize();
			}
			else
			{
				algorithmParameters = null;
			}
			isIndirect = ComputeAuthorityFlag();
		}
		catch (System.Exception ex)
		{
			throw new ConvertError(StringPool.Lookup(-188449319) + ex);
		}
	}
	
	protected override AlertData GetExtensions()
	{
		// Records below version 2 are treated as having no extensions, whatever the signed part
		// holds.
		if (content.GetVersionNumber() < 2)
		{
			return null;
		}
		return content.GetTbs().GetExtensionSet();
	}
	
	public byte[] GetEncoded()
	{
		byte[] aux = null;
		// A null encoding is passed back as null; only thrown exceptions are turned into
		// ConvertError.
		try
		{
			if ((aux = content.TrySerialize()) == null)
			{
				return null;
			}
		}
		catch (System.Exception e)
		{
			throw new ConvertError(e.ToString());
		}
		return aux;
	}
	
	/// <summary>
	/// Both Sign overloads end in WriteTo; this one first wraps the argument in a NodeFactory2
	/// resolver.
	/// </summary>
	public void Sign(FlaggedEquatable a)
	{
		Sign(new NodeFactory2(a));
	}
	
	public void Sign(IValueResolver v)
	{
		WriteTo(v.Resolve(content.GetAlgorithm()));
	}
	
	protected void WriteTo(EncryptedFileBase s)
	{
		byte[] ls;
		// The algorithm stated outside the signed part must equal the one inside it; otherwise
		// ConvertError is thrown and nothing is checked.
		if (!content.GetAlgorithm().Equals(content.GetTbs().GetSignatureAlgorithm()))
		{
			throw new ConvertError(StringPool.Lookup(-188449348));
		}
		content.GetAlgorithm().GetParameters();
		Transport calculator = s.Open();
		// The encoded signed part is written into the calculator's stream and the stream is
		// closed. Only then is the result asked whether it matches the stored signature bytes; a
		// mismatch throws CryptoException.
		ls = GetSignature();
		calculator.Stream().Write(ls, 0, ls.Length);
		StreamUtil.CloseStream(calculator.Stream());
		if (!((Verifier2) calculator.CreateContent()).IsVerified(GetThumbprint()))
		{
			throw new CryptoException(StringPool.Lookup(-188449721));
		}
	}
	
	public int GetVersion()
	{
		return content.GetVersionNumber();
	}
	
	/// <summary>
	/// Returns the issuer from content, which BuildEntries and FindEntry use as the start of their
	/// chains.
	/// </summary>
	public AlternateKey GetSerialNumber()
	{
		return content.GetIssuer();
	}
	
	public DateTime GetNotBefore()
	{
		return content.GetThisUpdate().ToDateTime();
	}
	
	/// <summary>
	/// Null when content has no next update.
	/// </summary>
	public TimestampHolder GetNotAfter()
	{
		if (content.GetNextUpdate() != null)
		{
			return new TimestampHolder(content.GetNextUpdate().ToDateTime());
		}
		return null;
	}
	
	private ErrorList BuildEntries()
	{
		IEnumerable items = content.GetEntryEnumeration();
		AlternateKey previous = GetSerialNumber();
		ErrorList all = new EnumerableWrapper();
		// Entries must be built in enumeration order, because each FileRecord receives the value
		// cached by the previous one, so any entry's result depends on all the entries before it.
		foreach (TwoArgumentSpec item in items)
		{
			FileRecord ae = new FileRecord(item, isIndirect, previous);
			all.Add(ae);
			previous = ae.GetCachedInfo();
		}
		return all;
	}
	
	/// <summary>
	/// Walks the same chain as BuildEntries so the match gets the same inherited value, and returns
	/// the first entry whose kind equals value, or null. Each call rebuilds the chain from the
	/// start up to the match.
	/// </summary>
	public FileRecord FindEntry(BigNumber2 value)
	{
		IEnumerable items = content.GetEntryEnumeration();
		AlternateKey previous = GetSerialNumber();
		foreach (TwoArgumentSpec item in items)
		{
			FileRecord ae = new FileRecord(item, isIndirect, previous);
			if (value.Equals(item.GetKind().ToBigInteger()))
			{
				return ae;
			}
			previous = ae.GetCachedInfo();
		}
		return null;
	}
	
	/// <summary>
	/// An empty list comes back as null rather than as an empty list; ToString tests for null.
	/// </summary>
	public ErrorList GetEntries()
	{
		ErrorList v = BuildEntries();
		if (v.Count > 0)
		{
			return v;
		}
		return null;
	}
	
	/// <summary>
	/// Returns the encoding of the signed part, not content's signature bytes; GetThumbprint
	/// returns those.
	/// </summary>
	public byte[] GetSignature()
	{
		byte[] aux = null;
		try
		{
			if ((aux = content.GetTbs().TrySerialize()) == null)
			{
				return null;
			}
		}
		catch (System.Exception e)
		{
			throw new ConvertError(e.ToString());
		}
		return aux;
	}
	
	public byte[] GetThumbprint()
	{
		return content.GetSignatureBytes();
	}
	
	public String GetSubject()
	{
		return algorithmName;
	}
	
	public String GetAlgorithmName()
	{
		return content.GetAlgorithm().GetAlgorithmId().GetIdentifier();
	}
	
	/// <summary>
	/// Returns the algorithm parameters encoded by the constructor, passed through ByteUtil.Clone.
	/// </summary>
	public byte[] GetPrivateKey()
	{
		return ByteUtil.Clone(algorithmParameters);
	}
	
	public override bool Equals(System.Object o)
	{
		if (this == o)
			return true;
		DatedEntry other;
		if (!((other = o as DatedEntry) == null || o == null))
		{
			// When both hash codes are cached they give a quick reject. Otherwise the signature
			// values are compared first as a cheaper reject. Either way, full equality of content
			// decides.
			if (hashValid && other.hashValid)
			{
				if (hashValue != other.hashValue)
					return false;
			}
			else if (!content.GetSignatureValue().Equals(other.content.GetSignatureValue()))
				return false;
			return content.Equals(other.content);
		}
		else
		{
			return false;
		}
	}
	
	public override int GetHashCode()
	{
		// The value is written before the flag and both fields are volatile, so a reader that sees
		// hashValid true also sees the stored hash.
		if (!hashValid)
		{
			hashValue = content.GetHashCode();
			hashValid = true;
		}
		return hashValue;
	}
	
	public override String ToString()
	{
		StringBuilder sb = new StringBuilder();
		String nl = StreamUtil.NewLine;
		sb.Append(StringPool.Lookup(-188449741)).Append(GetVersion()).Append(nl);
		sb.Append(StringPool.Lookup(-188450038)).Append(GetSerialNumber()).Append(nl);
		sb.Append(StringPool.Lookup(-188449775)).Append(GetNotBefore()).Append(nl);
		sb.Append(StringPool.Lookup(-188449545)).Append(GetNotAfter()).Append(nl);
		sb.Append(StringPool.Lookup(-188450208)).Append(GetSubject()).Append(nl);
		byte[] sigData = GetThumbprint();
		// Signature bytes are printed 20 to a line: for 45 bytes the first line holds bytes 0 to
		// 19, then the loop prints bytes 20 to 39 and the last 5.
		sb.Append(StringPool.Lookup(-188450234));
		sb.Append(ByteEncoder2.Encode(sigData, 0, 20)).Append(nl);
		for (int dumLen = 20; dumLen < sigData.Length; dumLen += 20)
		{
			int curLen = System.Math.Min(20, sigData.Length - dumLen);
			sb.Append(StringPool.Lookup(-188450268));
			sb.Append(ByteEncoder2.Encode(sigData, dumLen, curLen)).Append(nl);
		}
		AlertData mdi = content.GetTbs().GetExtensionSet();
		if (mdi != null)
		{
			IEnumerator oids = mdi.GetOids().GetEnumerator();
			bool more = oids.MoveNext();
			// The extensions heading is printed only when there is at least one OID.
			if (more)
			{
				sb.Append(StringPool.Lookup(-188449579)).Append(nl);
			}
			while (more)
			{
				ObjectIdentifier oid = (ObjectIdentifier) oids.Current;
				EffectEntry attr = mdi.GetEntry(oid);
				// Each extension with a value prints its criticality and a decoded form chosen by
				// its OID. A decoding error prints the OID with a fixed fallback text instead, and
				// an extension without a value adds only a newline.
				if (attr.GetValue() != null)
				{
					Asn1Object ei = StructureConverter.ToStructured(attr.GetValue());
					sb.Append(StringPool.Lookup(-188450273)).Append(attr.IsCritical()).Append(StringPool.Lookup(-187833207));
					try
					{
						if (oid.Equals(AlertData.NumberOid))
							sb.Append(new DescribedItem(Header.GetInstance(ei).ToPositiveBigInteger())).Append(nl);
						else if (oid.Equals(AlertData.DeltaIndicatorOid))
							sb.Append(StringPool.Lookup(-188449621) + new DescribedItem(Header.GetInstance(ei).ToPositiveBigInteger())).Append(nl);
						else if (oid.Equals(AlertData.DistributionPointOid))
							sb.Append(BasicConstraintsReader.GetInstance((ElementSet) ei)).Append(nl);
						else if (oid.Equals(AlertData.IssuerNameOid))
							sb.Append(MemberResolver.FromObject((ElementSet) ei)).Append(nl);
						else if (oid.Equals(AlertData.AuthorityNameOid))
							sb.Append(MemberResolver.FromObject((ElementSet) ei)).Append(nl);
						else
						{
							sb.Append(oid.GetIdentifier());
							sb.Append(StringPool.Lookup(-188450108)).Append(ObjectTreeDumper.FormatEntry((SerializableBase) ei)).Append(nl);
						}
					}
					catch (System.Exception)
					{
						sb.Append(oid.GetIdentifier());
						sb.Append(StringPool.Lookup(-188450108)).Append(StringPool.Lookup(-188450092)).Append(nl);
					}
				}
				else
				{
					sb.Append(nl);
				}
				more = oids.MoveNext();
			}
		}
		ErrorList entries = GetEntries();
		if (entries != null)
		{
			foreach (FileRecord elem in entries)
				sb.Append(elem).Append(nl);
		}
		return sb.ToString();
	}
	
	public bool HasIssuer(CertificateData oid)
	{
		// Uses the array form of the entries, and a null array means no match. Each entry's kind
		// is compared with the argument's key hash.
		TwoArgumentSpec[] data = content.GetEntryArray();
		if (data != null)
		{
			BigNumber2 value = oid.GetKeyHash();
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i].GetKind().ToBigInteger().Equals(value))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	protected bool ComputeAuthorityFlag()
	{
		// Without the extension the flag stays false; an extension that is present but cannot be
		// decoded throws ConvertError.
		BlobValue dai = GetExtensionValue(AlertData.DistributionPointOid);
		bool v = false;
		try
		{
			if (dai != null)
			{
				v = BasicConstraintsReader.GetInstance(StructureConverter.ToStructured(dai)).IsIndirect();
			}
		}
		catch (System.Exception e)
		{
			throw new ConvertError(StringPool.Lookup(-188449606) + e);
		}
		return v;
	}
}
