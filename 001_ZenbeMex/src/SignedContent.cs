/*
 * Wraps parsed signed data as an ObjectReaderBase. It can be built from raw bytes, from an already
 * parsed holder, or from any record lookup. The parsed holder is kept in one field, and every
 * accessor reads from it: the encoded form, extension values looked up by key, a number, a name
 * and info. A key-usage mask taken from the extensions can veto reading.
 */
using System;
using System.Runtime.CompilerServices;

using ZenbeMex;

internal sealed class SignedContent : ObjectReaderBase
{
	protected readonly IPositionHolder signedData;

	public SignedContent(ByteSource3 source, byte[] data) : this(source, SignedContent.ParseSignedData(data))
	{
	}

	public SignedContent(ByteSource3 source, IPositionHolder data) : base(source, data.epee())
	{
		this.signedData = data;
	}

	public static SignedContent Wrap(ByteSource3 source, IRecordLookup lookup)
	{
		// Returns an existing SignedContent unchanged. Any other lookup is re-parsed from the
		// bytes its Get returns.
		if (lookup is SignedContent)
		{
			return (SignedContent)lookup;
		}
		return new SignedContent(source, lookup.Get());
	}

	public static IPositionHolder ParseSignedData(byte[] data)
	{
		IPositionHolder result;
		try
		{
			result = IPositionHolder.epdw(ArrayHelper.awyq(data));
		}
		catch (Exception ex)
		{
			// Any parse failure, whatever its type, is rethrown as CodecException2 with code 0x2A
			// and the original exception kept as its cause.
			throw new CodecException2(0x2A, ex);
		}
		return result;
	}

	public IPositionHolder GetSignedData()
	{
		return this.signedData;
	}

	public override byte[] Get()
	{
		return this.signedData.bjqy(StringTable2.Lookup(-2077904491));
	}

	public override byte[] Get(ResourceKey2 key)
	{
		// Returns null when the extension map is absent or has no entry for the key. Otherwise it
		// returns the entry's payload bytes.
		OrderedMap2 map = this.signedData.epeh();
		if (map != null)
		{
			CacheKey entry = map.cxrm(key);
			if (entry != null)
			{
				return ByteArrayHelper.achy(entry.GetPayload().cqyw());
			}
		}
		return null;
	}

	[SpecialName]
	public override BigNumber Has()
	{
		return this.signedData.epdy().ewhl();
	}

	[SpecialName]
	public override string Name()
	{
		return this.signedData.epei().cyyf().eock();
	}

	public override NodeBase2 GetInfo()
	{
		return this.signedData.epei().cyyg();
	}

	protected override bool CanRead(int usage)
	{
		OrderedMap2 map = this.signedData.epeh();
		if (map != null)
		{
			KeyUsageInfo keyUsage = KeyUsageInfo.fbjr(map);
			// Only the lowest byte of the usage bits is tested. With usage 0x05, a low byte of
			// 0x07 passes while 0x04 fails. When there is no map or no usage entry, reading is
			// allowed.
			if (keyUsage != null && (keyUsage.cclv()[0] & 255 & usage) != usage)
			{
				return false;
			}
		}
		return true;
	}
}
