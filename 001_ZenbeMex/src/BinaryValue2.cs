/*
 * Holds a byte array as a value object and converts other inputs into it: ParseObject and both
 * Deserialize methods decode through the single BinaryValueType instance. The CreateView overloads
 * hand the same stored array to BinaryPayload2 and ByteReader2 views, and 25, the kind passed to
 * BinaryValueType's base, is also the default kind for those views. Hashing and equality both go
 * through ByteArrayHelper.achx over the stored array, so the two must keep agreeing.
 */
using System;
using System.IO;

internal sealed class BinaryValue2 : ByteTokenBase
{
	internal sealed class BinaryValueType : ValueConverter5
	{
		internal static readonly ValueConverter5 Instance = new BinaryValueType();

		private BinaryValueType()
			: base(typeof(BinaryValue2), 25)
		{
		}
	}

	private readonly byte[] data;

	public BinaryValue2(byte[] value)
		: this(value, true)
	{
	}

	/// <summary>
	/// When copy is false the caller's array is stored as given, so later writes to it show through
	/// this value; WrapBytes takes that path.
	/// </summary>
	internal BinaryValue2(byte[] value, bool copy)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077919746));
		}
		data = (copy ? ByteArrayHelper.achy(value) : value);
	}

	/// <summary>
	/// Null gives null and a BinaryValue2 is returned as is. An IArchiveHolder that is not an
	/// AsnObject is accepted only when Archive yields a BinaryValue2, and a byte[] is decoded, with
	/// IOException rethrown as ArgumentException. Any other input, including an archive holder that
	/// is also an AsnObject, reaches the final throw.
	/// </summary>
	public static BinaryValue2 ParseObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		BinaryValue2 binary = value as BinaryValue2;
		if (binary != null)
		{
			return binary;
		}
		IArchiveHolder holder = value as IArchiveHolder;
		if (holder != null)
		{
			if (!(value is AsnObject))
			{
				BinaryValue2 archived = holder.Archive() as BinaryValue2;
				if (archived != null)
				{
					return archived;
				}
			}
		}
		else
		{
			byte[] array = value as byte[];
			if (array != null)
			{
				try
				{
					return (BinaryValue2)BinaryValueType.Instance.EnsureFromBytes(array);
				}
				catch (IOException exception)
				{
					throw new ArgumentException(StringTable2.Lookup(-2077919765) + exception.Message);
				}
			}
		}
		throw new ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.akeo(value), StringTable2.Lookup(-2077920196));
	}

	public static BinaryValue2 Deserialize(SourceStream source, bool flag)
	{
		return (BinaryValue2)BinaryValueType.Instance.EnsureFromSource(source, flag);
	}

	/// <summary>
	/// Throws on null but returns null for a node of another type, so callers must check the
	/// result.
	/// </summary>
	public static BinaryValue2 CastFrom(NodeBase2 node)
	{
		if (node == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077920215));
		}
		BinaryValue2 binary = node as BinaryValue2;
		if (binary != null)
		{
			return binary;
		}
		return null;
	}

	public static BinaryValue2 DeserializeRaw(SourceStream source, bool flag)
	{
		return (BinaryValue2)BinaryValueType.Instance.ConvertFromSource(source, flag);
	}

	public override string ToBase64()
	{
		return TextConverter.BytesToString(data);
	}

	/// <summary>
	/// Hands out the array as returned by ByteArrayHelper.achy, not the field itself.
	/// </summary>
	public byte[] ToBytes()
	{
		return ByteArrayHelper.achy(data);
	}

	/// <summary>
	/// The tag argument is ignored and the kind is fixed at 25.
	/// </summary>
	internal override IFrameSink CreateView(int tag)
	{
		return new BinaryPayload2(0, 25, data);
	}

	internal override IFrameSink CreateView(int tag, int start, int kind)
	{
		return new BinaryPayload2(start, kind, data);
	}

	internal sealed override OrderedItem CreateView()
	{
		return new ByteReader2(0, 25, data);
	}

	internal sealed override OrderedItem CreateView(int start, int kind)
	{
		return new ByteReader2(start, kind, data);
	}

	protected override int ComputeHash()
	{
		return ByteArrayHelper.achx(data);
	}

	protected override bool IsEqualTo(AsnObject other)
	{
		BinaryValue2 binary = other as BinaryValue2;
		return binary != null && ByteArrayHelper.achx(data, binary.data);
	}

	internal static BinaryValue2 WrapBytes(byte[] value)
	{
		return new BinaryValue2(value, false);
	}
}
