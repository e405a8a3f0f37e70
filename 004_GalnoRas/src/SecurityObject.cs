/*
 * Holds an ASN.1 structure of a version, a digest algorithm, between 2 and 16 indexed hash entries
 * and, for version 1, one more version-info element. Parse returns an existing instance or reads a
 * sequence; the public constructors set version 0 or 1 depending on whether version info is given.
 * GetContent writes version, algorithm, hash sequence and then the optional info, in the order the
 * parser reads them.
 */
using System;

using System.Collections;

internal sealed class SecurityObject
	: AsnEncodable
{
	private const int UbDataGroups = 16;

	private CssValueTerm digestAlgorithm;
	private IndexedValuePair[] dataGroupHashes;
	private LdsVersionInfo versionInfo;
	/// <summary>
	/// The initial value 0 is overwritten by every constructor.
	/// </summary>
	private OctetStringWrapper version = new OctetStringWrapper(0);

	private SecurityObject(EncodableSequence seq)
	{
		if (seq == null || seq.GetCount() == 0)
		{
			throw new ArgumentException("null or empty sequence passed.");
		}

		// Elements are read by position: version, digest algorithm, hash sequence, then version
		// info only for version 1; any later elements are ignored.
		IEnumerator e = seq.GetEnumerator();

		e.MoveNext();
		this.version = OctetStringWrapper.FromObject(e.Current);
		e.MoveNext();
		this.digestAlgorithm = CssValueTerm.CreateFromObject(e.Current);
		e.MoveNext();
		EncodableSequence hashes = EncodableSequence.FromObject(e.Current);

		// Any version other than 1 leaves versionInfo null, even if a fourth element is present.
		if (this.version.ToBigInteger().Equals(BigNumber.One))
		{
			e.MoveNext();
			this.versionInfo = LdsVersionInfo.FromObject(e.Current);
		}

		// The count is checked before the array is allocated; for example 1 or 17 hashes throw,
		// while 2 and 16 pass.
		CheckDataGroupHashCount(hashes.GetCount());

		this.dataGroupHashes = new IndexedValuePair[hashes.GetCount()];
		for (int i = 0; i < hashes.GetCount(); i++)
		{
			this.dataGroupHashes[i] = IndexedValuePair.FromObject(hashes[i]);
		}
	}

	public SecurityObject(CssValueTerm digestAlgorithm, IndexedValuePair[] dataGroupHashes)
	{
		this.version = new OctetStringWrapper(0);
		this.digestAlgorithm = digestAlgorithm;
		this.dataGroupHashes = dataGroupHashes;

		CheckDataGroupHashCount(dataGroupHashes.Length);
	}

	public SecurityObject(CssValueTerm digestAlgorithm, IndexedValuePair[] dataGroupHashes, LdsVersionInfo versionInfo)
	{
		this.version = new OctetStringWrapper(1);
		this.digestAlgorithm = digestAlgorithm;
		this.dataGroupHashes = dataGroupHashes;
		this.versionInfo = versionInfo;

		CheckDataGroupHashCount(dataGroupHashes.Length);
	}

	public static SecurityObject Parse(object obj)
	{
		if (obj is SecurityObject)
			return (SecurityObject)obj;
		if (obj != null)
			return new SecurityObject(EncodableSequence.FromObject(obj));

		return null;
	}

	/// <summary>
	/// Both bounds are inclusive.
	/// </summary>
	private void CheckDataGroupHashCount(int noOfHashes)
	{
		if (noOfHashes < 2 || noOfHashes > UbDataGroups)
		{
			throw new ArgumentException("wrong size in DataGroupHashValues : not in (2.." + UbDataGroups + ")");
		}
	}

	public BigNumber GetVersion()
	{
		return this.version.ToBigInteger();
	}

	public CssValueTerm GetDigestAlgorithm()
	{
		return this.digestAlgorithm;
	}

	public IndexedValuePair[] GetDataGroupHashes()
	{
		return this.dataGroupHashes;
	}

	/// <summary>
	/// Returns the version-info element, which is null for version 0.
	/// </summary>
	public LdsVersionInfo GetSignerInfo()
	{
		return this.versionInfo;
	}

	public override PdfObject GetContent()
	{
		DerSequence hashSeq = new DerSequence((AsnEncodable[])this.dataGroupHashes);

		ItemList v = new ItemList(new AsnEncodable[] { this.version, this.digestAlgorithm, hashSeq });

		if (this.versionInfo != null)
		{
			v.AddRange(new AsnEncodable[] { this.versionInfo });
		}

		return new DerSequence(v);
	}
}
