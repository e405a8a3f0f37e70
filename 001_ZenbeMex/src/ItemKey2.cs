using System;
using System.IO;
using System.Text;
using System.Threading;


/// <summary>
/// Represents an ASN.1 OBJECT IDENTIFIER.
/// </summary>
internal partial class ItemKey2
	: Asn1Object
{
	private readonly byte[] contents;
	private string identifier;

	/// <summary>
	/// There are 1024 slots, one identifier each. A cache miss overwrites whatever the slot held.
	/// </summary>
	private static readonly ItemKey2[] cache = new ItemKey2[1024];

	/**
	 * return an OID from the passed in object
	 *
	 * @exception ArgumentException if the object cannot be converted.
	 */
	public static ItemKey2 FromBytes(
		byte[] bytes)
	{
		if (bytes == null)
			throw new ArgumentNullException(StringTable.cgza(1245989983));
		// A cache hit returns at once. Validation of the bytes runs only on a miss.
		return Intern(bytes, true);
	}

	/**
	 * return an OID from the passed in object
	 *
	 * @exception ArgumentException if the object cannot be converted.
	 */
	public static ItemKey2 FromObject(
		object obj)
	{
		if (obj == null)
		{
			return null;
		}

		ItemKey2 id = obj as ItemKey2;
		if (id != null)
		{
			return id;
		}

		IDataProvider provider = obj as IDataProvider;

		if (provider != null)
		{
			// Providers that are themselves Asn1Object are not unwrapped, so they end at the
			// ArgumentException below.
			if (!(obj is Asn1Object))
			{
				ItemKey2 oid = provider.GetDataHandle() as ItemKey2;
				if (oid != null)
				{
					return oid;
				}
			}
		}
		else
		{
			byte[] bytes = obj as byte[];
			if (bytes != null)
			{
				try
				{
					return (ItemKey2)ItemKey2.ObjectIdentifierCodec.Instance.FromBytes(bytes);
				}
				catch (IOException e)
				{
					throw new ArgumentException(StringTable.cgza(1245989972) + e.Message);
				}
			}
		}

		throw new ArgumentException(StringTable.cgza(1246005819) + StringUtil.GetTypeName(obj), StringTable.cgza(1245989906));
	}

	/**
	 * return an Object Identifier from a tagged object.
	 *
	 * @param taggedObject the tagged object holding the object we want
	 * @param explicitly true if the object is meant to be explicitly
	 *              tagged false otherwise.
	 * @exception ArgumentException if the tagged object cannot
	 *               be converted.
	 */
	public static ItemKey2 FromReader(
		ValueSource2 taggedObject, bool explicitly)
	{
		// With implicit tagging, content that is not already an ItemKey2 has its octets reread as
		// an identifier body.
		if (!explicitly && !taggedObject.bqrn() && taggedObject.bqrl())
		{
			Asn1Object obj = taggedObject.bqrr().GetDataHandle();

			if (!(obj is ItemKey2))
			{
				return FromBytes(Asn1Factory.egcd(obj).egcf());
			}
		}

		return (ItemKey2)ItemKey2.ObjectIdentifierCodec.Instance.ConvertWith(taggedObject, explicitly);
	}
	/**
	 * Return an OID from the passed in System.Object
	 *
	 * @exception ArgumentException if the object cannot be converted.
	 */
	public static ItemKey2 FromTagged(
		DocumentHandleBase obj)
	{
		if (obj == null)
			throw new ArgumentNullException(StringTable.cgza(1245989903));

		// Unlike FromObject, other types give null here rather than an exception.
		ItemKey2 id = (object)obj as ItemKey2;
		if (id != null)
			return id;

		return null;
	}

	public static ItemKey2 ReadFrom(
		ValueSource2 taggedObject, bool explicitly)
	{
		return (ItemKey2)ItemKey2.ObjectIdentifierCodec.Instance.Evaluate(taggedObject, explicitly);
	}
	/**
	 * create an OID based on the passed in String.
	 *
	 * @param id the string representation of the OID.
	 * @exception FormatException if the oid badly formatted.
	 */
	public ItemKey2(
		string ncs)
	{
		// The string is validated before encoding, so EncodeIdentifier only sees well-formed
		// dotted text. The limits are 16385 characters and a 4096-byte body.
		CheckDotted(ncs);
		byte[] body = EncodeIdentifier(ncs);
		CheckLength(body.Length);
		this.contents = body;
		this.identifier = ncs;
	}
	/// <summary>
	/// Tries to create an object identifier from its dotted string form.
	/// </summary>
	/// <returns>True if created.</returns>
	public static bool TryParse(
		string ncs, out ItemKey2 value)
	{
		if ((ncs == null))
		{
			throw new ArgumentNullException(StringTable.cgza(1245989892));
		}

		// Uses the same limits as the constructor but reports failure by returning false. A null
		// string still throws.
		if (ncs.Length <= 16385 && IsValidIdentifier(ncs))
		{
			byte[] body = EncodeIdentifier(ncs);

			if (body.Length <= 4096)
			{
				value = new ItemKey2(body, ncs);
				return true;
			}
		}

		value = null;
		return false;
	}

	private ItemKey2(
		byte[] bytes, string cs)
	{
		this.contents = bytes;
		this.identifier = cs;
	}
	/**
	 * Create a branch under the current one.
	 *
	 * @param branchId node numbers for the new branch.
	 * @return the OID for the new created branch.
	 * @exception NullReferenceException if branchID is null
	 * @exception ArgumentException if branch is badly formatted
	 */
	public virtual ItemKey2 Branch(
		string sec)
	{
		OidHelper.dcvi(sec);

		byte[] octs;

		// One or two decimal digits give at most 99. That is below 128, so the arc encodes as one
		// base-128 byte with its high bit clear. sec must hold only digits.
		if (sec.Length <= 2)
		{
			CheckLength((this.contents).Length + 1);
			int first = sec[0] - '0'; // Faster than Int32.Parse(sec)
			if (sec.Length == 2)
			{
				first *= 10;
				first += sec[1] - '0';
			}
			octs = ByteUtil.bxfw((byte[])(this.contents), (byte)first);
		}
		else
		{
			byte[] tmp = OidHelper.dcvk(sec);
			CheckLength((this.contents).Length + tmp.Length);
			octs = ByteUtil.bxfz((byte[])(this.contents), tmp);
		}

		string nid = this.GetId() + StringTable.cgza(1247084107) + sec;
		return new ItemKey2(octs, nid);
	}

	public string DottedValue()
	{
		return this.GetId();
	}
	/**
	 * Return true if this oid is an extension of the passed in branch, stem.
	 * @param stem the arc or branch that is a possible parent.
	 * @return true if the branch is on the passed in stem, false otherwise.
	 */
	public virtual bool IsPrefixOf(
		ItemKey2 stem)
	{
		byte[] a = this.contents;
		byte[] b = stem.contents;
		// True only when this identifier is strictly longer than stem and begins with stem's
		// bytes. Equal identifiers give false.
		int aLen = b.Length;
		return a.Length > aLen && ByteUtil.bxfu(a, 0, aLen, b, 0, aLen);
	}

	public override string ToString()
	{
		return this.GetId();
	}

	protected override bool EqualsCore(
		Asn1Object obj)
	{
		ItemKey2 other = obj as ItemKey2;

		if (other == null)
			return false;

		return ByteUtil.bxfu(this.contents, other.contents);
	}

	protected override int HashCodeCore()
	{
		return ByteUtil.bxfu(this.contents);
	}

	internal override IWeighted GetOctetsFrom(
		int isExplicit)
	{
		// Universal class, tag number 6.
		return new OctetSegmentImpl(0, 6, this.contents);
	}

	internal override IWeighted GetOctetsRange(
		int isExplicit,
		int tagClass,
		int tagNo)
	{
		return new OctetSegmentImpl(tagClass, tagNo, this.contents);
	}

	internal sealed override ByteSequence GetOctets()
	{
		return new ByteSlice(0, 6, this.contents);
	}

	internal sealed override ByteSequence GetOctetsSpan(
		int tagClass,
		int tagNo)
	{
		return new ByteSlice(tagClass, tagNo, this.contents);
	}

	internal static void CheckLength(int length)
	{
		if (length > 4096)
		{
			throw new ArgumentException(StringTable.cgza(1245987825));
		}
	}

	internal static void CheckDotted(string cs)
	{
		if ((cs == null))
		{
			throw new ArgumentNullException(StringTable.cgza(1245987784));
		}
		if (cs.Length > 16385)
		{
			throw new ArgumentException(StringTable.cgza(1245987825));
		}
		if (!IsValidIdentifier(cs))
		{
			throw new FormatException(StringTable.cgza(1246003283) + cs + StringTable.cgza(1245987781));
		}
	}

	internal static ItemKey2 Intern(
		byte[] bytes,
		bool clone)
	{
		CheckLength(bytes.Length);

		// Folds the 32-bit hash into a slot index from 0 to 1023 by XORing the high bits down,
		// then masking to 10 bits.
		uint hc = (uint)ByteUtil.bxfu(bytes);
		hc ^= hc >> 20;
		hc ^= hc >> 10;
		hc &= 1023U;

		// The volatile read sees instances published by other threads through the CompareExchange
		// below.
		ItemKey2 existing = Volatile.Read(ref cache[hc]);
		if (existing != null && ByteUtil.bxfu(bytes, existing.contents))
			return existing;

		if (!OidHelper.dcvi(bytes))
			throw new ArgumentException(StringTable.cgza(1245987758), StringTable.cgza(1245987723));

		ItemKey2 result = new ItemKey2(clone ? ByteUtil.bxfv(bytes) : bytes, null);

		// The slot is installed only if it still holds what was read. If another thread stored
		// equal bytes meanwhile, its instance is returned so callers share one.
		ItemKey2 alias = Interlocked.CompareExchange(ref cache[hc], result, existing);
		if (!object.ReferenceEquals(alias, existing) && null != alias)
		{
			// Sneaky one!  The slot changed under our feet, let's just return the alias.
			if (ByteUtil.bxfu(bytes, alias.contents))
				return alias;
		}

		return result;
	}

	private static bool IsValidIdentifier(string stringValue)
	{
		// The first arc must be 0, 1 or 2 and be followed by '.'. For arcs 0 and 1, the second arc
		// must be below 40. For example, "1.39" and "2.999" pass, but "1.40" and "1.100" fail.
		if (stringValue.Length < 3 || stringValue[1] != '.')
		{
			return false;
		}

		char first = stringValue[0];
		if (first < '0' || first > '2')
		{
			return false;
		}

		if (!OidHelper.dcvh(stringValue, 2))
		{
			return false;
		}

		if (first == '2')
		{
			return true;
		}
		else // 0..1
		{
			if (stringValue.Length == 3)
			{
				return true;
			}
			else
			{
				if (stringValue[3] != '.')
				{
					return (stringValue.Length == 4 || stringValue[4] == '.')
									&& (stringValue[2] - '0') < 4;
				}
				return true;
			}
		}
	}

	private static string BuildIdentifierString(byte[] bytes)
	{
		StringBuilder objId = new StringBuilder();
		long value = 0;
		BigNumber2 bigValue = null;
		bool first = true;

		for (int i = 0; i != bytes.Length; i++)
		{
			int b = bytes[i];

			// Below this bound, adding 7 bits and shifting by 7 cannot overflow a long. From there
			// on, the arc is accumulated in BigNumber2.
			if (value <= 0x00FFFFFFFFFFFF80L)
			{
				value += (b & 0x7f);
				if ((b & 0x80) == 0) // end of number reached
				{
					if (first)
					{
						// The first subidentifier packs the first two arcs as 40*X+Y. For example,
						// 41 gives "1.1" and 85 gives "2.5".
						if (value < 40)
						{
							objId.Append('0');
						}
						else if (value < 80)
						{
							objId.Append('1');
							value -= 40;
						}
						else
						{
							objId.Append('2');
							value -= 80;
						}
						first = false;
					}

					objId.Append('.');
					objId.Append(value);
					value = 0;
				}
				else
				{
					value <<= 7;
				}
			}
			else
			{
				if (bigValue == null)
				{
					bigValue = BigNumber2.eugl(value);
				}
				bigValue = bigValue.eugq(BigNumber2.eugn(b & 0x7f));
				if ((b & 0x80) == 0)
				{
					// A first subidentifier too large for a long can only have first arc 2.
					if (first)
					{
						objId.Append('2');
						bigValue = bigValue.euhc(BigNumber2.eugn(80));
						first = false;
					}

					objId.Append('.');
					objId.Append(bigValue);
					bigValue = null;
					value = 0;
				}
				else
				{
					bigValue = bigValue.eugv(7);
				}
			}
		}

		return objId.ToString();
	}

	private static byte[] EncodeIdentifier(string previousOutputBlock)
	{
		MemoryStream bOut = new MemoryStream();
		DottedTokenizer tok = new DottedTokenizer(previousOutputBlock);

		string token = tok.fbvb();
		// The first arc times 40 is added to the second. For example, "1.2.840" starts with the
		// value 42.
		int first = int.Parse(token) * 40;

		token = tok.fbvb();
		// Up to 18 digits always fits in a long. Longer tokens go through BigNumber2.
		if (token.Length <= 18)
		{
			OidHelper.dcvh(bOut, first + long.Parse(token));
		}
		else
		{
			OidHelper.dcvh(bOut, new BigNumber2(token).eugl(BigNumber2.eugn(first)));
		}

		while (tok.fbva())
		{
			token = tok.fbvb();
			if (token.Length <= 18)
			{
				OidHelper.dcvh(bOut, long.Parse(token));
			}
			else
			{
				OidHelper.dcvh(bOut, new BigNumber2(token));
			}
		}

		return bOut.ToArray();
	}

	internal sealed class ObjectIdentifierCodec : TypedValueBase
	{
		private ObjectIdentifierCodec() : base(typeof(ItemKey2), 6)
		{
		}

		internal static readonly TypedValueBase Instance = new ItemKey2.ObjectIdentifierCodec();
	}
}
