/*
 * Wraps a parsed signed structure and exposes its fields: revision, issuer value, chain,
 * identifier, validity dates, key-usage bits and typed entries. The two validity dates are read
 * once in the constructor, and every later check compares against those stored values. Sign and
 * Transform both go through WriteData, which writes the inner structure into a verifier stream and
 * checks the stored signature bytes against it. Equality and hashing defer to the wrapped source.
 */
using System;
using System.IO;

internal sealed class ValidityWindow : ResourceAccessorBase, SourceContext, ContextProvider
{
	private readonly ReferenceObject source;

	private readonly DateTime notBefore;

	private readonly DateTime notAfter;

	/// <summary>
	/// Any failure while reading the two dates becomes an IOException, so a constructed instance
	/// has both dates set.
	/// </summary>
	internal ValidityWindow(ReferenceObject source)
	{
		this.source = source;
		try
		{
			notAfter = source.bkbv().buop().wvc().rzr();
			notBefore = source.bkbv().buop().wvb().rzr();
		}
		catch (Exception ex)
		{
			throw new IOException(StringPool.Lookup(-188449208), ex);
		}
	}

	private static ReferenceObject ReadObject(Stream input)
	{
		try
		{
			return ReferenceObject.bkbv(Asn1Object.ageq(input));
		}
		catch (IOException ex)
		{
			throw ex;
		}
		catch (Exception ex)
		{
			throw new IOException(StringPool.Lookup(-188449217), ex);
		}
	}

	public int Revision()
	{
		// Adds one to the stored value, e.g. a stored 2 reports 3.
		return source.bkbv().buok().abwz() + 1;
	}

	public BigNumber2 Issuer()
	{
		return source.bkbv().buoo().abwx();
	}

	public htm Chain()
	{
		return new htm((ElementSet)source.bkbv().buol().GetIdentity());
	}

	public jmg Identifier()
	{
		return new jmg(source.bkbv().buom());
	}

	public DateTime NotBefore()
	{
		return notBefore;
	}

	public DateTime NotAfter()
	{
		return notAfter;
	}

	/// <summary>
	/// Returns null when the bit string is absent. Flags run from the most significant bit of each
	/// byte and stop before the trailing pad bits: two bytes with 7 pad bits give 9 flags, the last
	/// being the top bit of the second byte.
	/// </summary>
	public bool[] KeyUsageBits()
	{
		DerBitString bitString = source.bkbv().buor();
		if (bitString != null)
		{
			byte[] bytes = bitString.GetBytes();
			bool[] bits = new bool[bytes.Length * 8 - bitString.GetPadBits()];
			for (int i = 0; i != bits.Length; i++)
			{
				bits[i] = ((bytes[i / 8] & (128 >> i % 8)) != 0);
			}
			return bits;
		}
		return null;
	}

	public bool IsCurrent()
	{
		return IsValidAt(DateTime.UtcNow);
	}

	/// <summary>
	/// Both ends of the window are inclusive.
	/// </summary>
	public bool IsValidAt(DateTime time)
	{
		if (time.CompareTo(NotBefore()) >= 0)
		{
			return time.CompareTo(NotAfter()) <= 0;
		}
		return false;
	}

	public void Validate()
	{
		CheckWindow(DateTime.UtcNow);
	}

	/// <summary>
	/// The end is checked first: a time after NotAfter throws MissingBindingException, and a time
	/// before NotBefore throws LoadFailure.
	/// </summary>
	public void CheckWindow(DateTime time)
	{
		if (time.CompareTo(NotAfter()) > 0)
		{
			throw new MissingBindingException(StringPool.Lookup(-188450597) + NotAfter().ToString());
		}
		if (time.CompareTo(NotBefore()) < 0)
		{
			throw new LoadFailure(StringPool.Lookup(-188450631) + NotBefore().ToString());
		}
	}

	public Algorithm Signer()
	{
		return source.bkbw();
	}

	public byte[] SignatureBytes()
	{
		return source.bkby();
	}

	public void Sign(FlaggedEquatable key)
	{
		WriteData(new EncryptedFileStream(source.bkbw(), key));
	}

	public void Transform(IValueResolver resolver)
	{
		WriteData(resolver.Resolve(source.bkbw()));
	}

	/// <summary>
	/// Refuses to run when the outer algorithm differs from the one inside the signed data. The
	/// inner data is written to the target's stream and the stream is closed. The content built
	/// from the transport must then accept SignatureBytes, or a CryptoException is thrown.
	/// IOExceptions during the write become ack exceptions.
	/// </summary>
	protected void WriteData(EncryptedFileBase target)
	{
		if (!source.bkbw().Equals(source.bkbv().buon()))
		{
			throw new LoadException(StringPool.Lookup(-188449044));
		}
		Transport transport = target.Open();
		try
		{
			byte[] data = source.bkbv().Serialize();
			transport.Stream().Write(data, 0, data.Length);
			Stream stream = transport.Stream();
			StreamUtil.CloseStream(stream);
		}
		catch (IOException inner)
		{
			throw new ack(StringPool.Lookup(-188449104), inner);
		}
		if (!((Verifier2)transport.CreateContent()).ljw(SignatureBytes()))
		{
			throw new CryptoException(StringPool.Lookup(-188450145));
		}
	}

	public byte[] RawData()
	{
		return source.Serialize();
	}

	protected override AlertData GetInfo()
	{
		return source.bkbv().buos();
	}

	/// <summary>
	/// One entry per element of the set, in the same order.
	/// </summary>
	public bci[] GetEntries()
	{
		ElementSet set = source.bkbv().buoq();
		bci[] entries = new bci[set.Count()];
		for (int i = 0; i != set.Count(); i++)
		{
			entries[i] = new bci(set[i]);
		}
		return entries;
	}

	/// <summary>
	/// Keeps the entries whose type equals the given string, and returns null rather than an empty
	/// array when none match.
	/// </summary>
	public bci[] FindEntries(string type)
	{
		System.Collections.IList list = StreamUtil.CreateArrayList();
		ElementSet set = source.bkbv().buoq();
		for (int i = 0; i != set.Count(); i++)
		{
			bci entry = new bci(set[i]);
			if (entry.xxn().Equals(type))
			{
				list.Add(entry);
			}
		}
		if (list.Count < 1)
		{
			return null;
		}
		bci[] entries = new bci[list.Count];
		for (int j = 0; j < list.Count; j++)
		{
			entries[j] = (bci)list[j];
		}
		return entries;
	}

	/// <summary>
	/// Two instances are equal when their sources are equal, which matches GetHashCode.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		if (obj is ValidityWindow other && obj != null)
		{
			return source.Equals(other.source);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return source.GetHashCode();
	}
}
