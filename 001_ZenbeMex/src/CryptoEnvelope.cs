/*
 * Holds a key, a byte payload and a header as one structured node. It is built either from those
 * parts or by passing an object or a source stream through ArgumentList helpers. ToSequence writes
 * the parts out as a two- or three-element collection.
 */
using System;



internal sealed partial class CryptoEnvelope : NodeBase2
{
	private readonly KeyMaterial key;

	private readonly ByteSource2 data;

	private readonly HeaderBlock header;

	public CryptoEnvelope(KeyMaterial key, byte[] data, int headerValue)
	{
		// The raw-bytes form wraps the array and the header number itself; here only the key is
		// checked for null.
		this.key = key ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944762));
		this.data = ByteSequence.FromBytes(data);
		header = new HeaderBlock(headerValue);
	}

	public CryptoEnvelope(KeyMaterial key, ByteSource2 data, HeaderBlock header)
	{
		this.key = key ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944717));
		this.data = data ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944728));
		this.header = header ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944731));
	}

	public static CryptoEnvelope FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		// An existing CryptoEnvelope is returned as is, not copied; any other object goes through
		// ArgumentList.amml and the constructor that takes its result.
		if (obj is CryptoEnvelope result)
		{
			return result;
		}
		return new CryptoEnvelope(ArgumentList.amml(obj));
	}

	public static CryptoEnvelope FromSource(SourceStream source, bool isExplicit)
	{
		return new CryptoEnvelope(ArgumentList.amml(source, isExplicit));
	}

	public static CryptoEnvelope FromRawSource(SourceStream source, bool isExplicit)
	{
		return new CryptoEnvelope(ArgumentList.ammm(source, isExplicit));
	}

	public KeyMaterial GetKey()
	{
		return key;
	}

	public byte[] GetDataBytes()
	{
		// Clone hands the caller a separate array, so edits to it don't reach the payload held
		// here.
		return (byte[])this.data.cqyw().Clone();
	}

	public BigNumber GetHeaderInfo()
	{
		return header.ewhl();
	}

	public HeaderBlock GetHeader()
	{
		return header;
	}

	public ByteSource2 GetPayload()
	{
		return data;
	}

	public override AsnObject ToSequence()
	{
		// When header.ewhj(1) holds, the header is left out and the sequence has only key and
		// data.
		if (header.ewhj(1))
		{
			return new ValueCollection2((NodeBase2)key, (NodeBase2)data);
		}
		return new ValueCollection2(new NodeBase2[3] { (NodeBase2)key, (NodeBase2)data, (NodeBase2)header });
	}
}
