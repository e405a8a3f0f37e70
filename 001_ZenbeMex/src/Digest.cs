/// <summary>
/// Holds an integer size and a binary payload and encodes them as a sequence that leaves out each
/// default: the size when it is 256 and the payload when it is empty, so a default instance encodes
/// as an empty sequence. FromObject returns null for null, passes an existing Digest through
/// unchanged, and parses any other source.
/// </summary>
internal sealed class Digest : DocumentHandleBase
{
	public static readonly IntegerValue defaultState = new IntegerValue(256);

	public static readonly Asn1Factory defaultHash = BinaryValue.Empty;

	private readonly IntegerValue size;

	private readonly Asn1Factory data;

	public Digest(int value)
	{
		size = new IntegerValue(value);
		data = defaultHash;
	}

	public Digest(int value, byte[] bytes)
	{
		size = new IntegerValue(value);
		data = BinaryValue.FromBytesChecked(bytes);
	}

	public static Digest FromObject(object source)
	{
		if (source == null)
		{
			return null;
		}
		if (source is Digest result)
		{
			return result;
		}
		return new Digest(ValueList2.Parse(source));
	}

	public static Digest FromSource(ValueSource2 source, bool explicitly)
	{
		return new Digest(ValueList2.Parse(source, explicitly));
	}

	public static Digest FromStream(ValueSource2 source, bool explicitly)
	{
		return new Digest(ValueList2.ParseTagged(source, explicitly));
	}

	public int GetSize()
	{
		return size.IntValue();
	}

	public byte[] GetBytes()
	{
		return ByteUtil.Clone(data.GetOctets());
	}

	public override Asn1Object GetDataHandle()
	{
		ItemList items = new ItemList(2);
		if (!size.HasValue(256))
		{
			items.Add((DocumentHandleBase)size);
		}
		if (data.GetLength() != 0)
		{
			items.Add((DocumentHandleBase)data);
		}
		return new ItemList2(items);
	}
}
